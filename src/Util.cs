using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework.Util
{
    /// <summary>
    /// Named string values; a missing name reads "". ToString gives the Spliter form.
    /// </summary>
    public class VContexts : Dictionary<string, string>
    {
        public new string this[string key]
        {
            get { string v; return TryGetValue(key, out v) ? v ?? "" : ""; }
            set { base[key] = value; }
        }

        public string getValue(string key)
        {
            return this[key];
        }

        public int getInteger(string key)
        {
            int i;
            return int.TryParse(this[key], out i) ? i : 0;
        }

        public bool getBoolean(string key)
        {
            return new[] { "YES", "Y", "1", "TRUE" }.Contains(this[key].ToUpper());
        }

        public override string ToString()
        {
            return string.Join("|", this.Select(v => ZZGeneral.Base64Encoder(v.Key + "=" + v.Value)));
        }
    }

    /// <summary>
    /// Splits text on Separator, Base64-decodes each piece when DecodeBase64, and splits each
    /// piece once on Separatorb into a name and a value.
    /// </summary>
    public class Spliter : VContexts
    {
        private string _Text;
        public char Separator { get; set; } = '|';
        public char Separatorb { get; set; } = '=';
        public bool DecodeBase64 { get; set; } = true;

        public Spliter(string text)
        {
            _Text = text ?? "";
        }

        public void Split()
        {
            foreach (string p in _Text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                string s = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(p)) : p;
                int i = s.IndexOf(Separatorb);
                if (i >= 0) this[s.Substring(0, i)] = s.Substring(i + 1);
            }
        }
    }

    public static class ZZGeneral
    {
        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string XRequest(string key)
        {
            return XRequest(HttpContext.Current, key);
        }

        /// <summary>
        /// The posted form's value, else the query string's, else "".
        /// </summary>
        public static string XRequest(HttpContext context, string key)
        {
            return context.Request.Form[key] ?? context.Request.QueryString[key] ?? "";
        }

        public static string DbName()
        {
            return ConfigurationManager.AppSettings["DbName"] ?? "";
        }
    }

    /// <summary>
    /// Dates are shown as yyyy/MM/dd, dates with time as yyyy/MM/dd HH:mm:ss, and
    /// DateTime.MinValue as "".
    /// </summary>
    public class XConvert : BLogic
    {
        public string ToString(string value)
        {
            return value ?? "";
        }

        public string ToString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        }

        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Blank or unreadable text gives DateTime.MinValue.
        /// </summary>
        public DateTime ToDateTime(string value)
        {
            DateTime d;
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
        }
    }
}
