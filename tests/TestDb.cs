using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Dot.StreamObject;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh database made from db/ixlelin.sql for each test class.
    /// </summary>
    public class TestDb
    {
        /// <summary>
        /// Outside a web host, System.Web's first HttpContext swaps in a configuration system
        /// that cannot find this assembly's config; the tests keep the one they start with.
        /// </summary>
        static TestDb()
        {
            FieldInfo f = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object objConfig = f.GetValue(null);
            new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            f.SetValue(null, objConfig);
        }

        public TestDb()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ixlelin-tests");
            Directory.CreateDirectory(dir);
            File.Delete(Path.Combine(dir, "test.db"));
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            Exec(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ixlelin.sql")));
        }

        public static void Exec(string sql)
        {
            using (var c = new SqliteConnection("Data Source=|DataDirectory|test.db"))
            {
                c.Open();
                using (var cmd = c.CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
            }
        }

        public static string Value(string sql)
        {
            using (var c = new SqliteConnection("Data Source=|DataDirectory|test.db"))
            {
                c.Open();
                using (var cmd = c.CreateCommand()) { cmd.CommandText = sql; return Convert.ToString(cmd.ExecuteScalar()); }
            }
        }

        /// <summary>
        /// Runs a job the way the controller does: a writeable context, Initialize, the call, and
        /// Commit when there is no exception.
        /// </summary>
        public static UID02122AE Job(Func<UID02122AM, UID02122AE> job, string logonId = "ADMIN")
        {
            var trans = new StreamContext("ixlelin");
            trans.Writeable = true;
            try
            {
                var m = new UID02122AM { Trans = trans, ZZLOGON_ID = logonId, ZZLiveBlock = "DEMO" };
                m.Initialize();
                UID02122AE e = job(m);
                if (e.Exceptions.Count == 0) trans.Commit();
                return e;
            }
            finally { trans.Close(); }
        }

        /// <summary>
        /// One request through the handler, as the host runs it; returns the page.
        /// </summary>
        public static string Page(string query)
        {
            var w = new StringWriter();
            var ctx = new HttpContext(new HttpRequest("", "http://127.0.0.1/UID02122A.aspx", query), new HttpResponse(w));
            HttpContext.Current = ctx;
            new UID02122AUI().ProcessRequest(ctx);
            return w.ToString();
        }

        public static Dictionary<string, string> Fields(string html)
        {
            var f = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input[^>]* name=\"([^\"]+)\"[^>]* value=\"([^\"]*)\""))
                if (!f.ContainsKey(m.Groups[1].Value)) f[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
            return f;
        }

        /// <summary>
        /// Posts the page's fields back, as the browser would, with the given name=value changes.
        /// </summary>
        public static string Post(string html, params string[] changes)
        {
            var f = Fields(html);
            foreach (string c in changes) f[c.Substring(0, c.IndexOf('='))] = c.Substring(c.IndexOf('=') + 1);
            return Page(string.Join("&", f.Select(kv => kv.Key + "=" + HttpUtility.UrlEncode(kv.Value))));
        }
    }
}
