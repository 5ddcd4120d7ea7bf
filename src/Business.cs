using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string ZZLOGON_ID { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string DbName { get; set; } = "";

        /// <summary>
        /// The rows of sql, values bound as @p0, @p1 ...; through Trans, or a context of DbName
        /// when there is no Trans.
        /// </summary>
        protected List<VContexts> Rows(string sql, params object[] values)
        {
            StreamContext objTrans = Trans ?? new StreamContext(DbName);
            try
            {
                objTrans.Parameters.AddRange(values);
                QueryRows objRows = new QueryRows(objTrans);
                objRows.CommandText = sql;
                objRows.Open();
                List<VContexts> objList = new List<VContexts>();
                for (; !objRows.EOF; objRows.MoveNext())
                {
                    VContexts objRow = new VContexts();
                    for (int i = 0; i < objRows.Names.Length; i++)
                        objRow[objRows.Names[i]] = Convert.ToString(objRows[i], CultureInfo.InvariantCulture);
                    objList.Add(objRow);
                }
                return objList;
            }
            finally
            {
                if (Trans == null) objTrans.Close();
            }
        }
    }

    public class LogisticException : Exception
    {
        public string Name { get; set; }
        public string Logistic { get; set; }
        public string Refx { get; set; }

        public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }
    }

    public class XEventArgs
    {
        public string UDEF_CODE { get; set; } = "";
        public string Events { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string Sender { get; set; } = "";
        public int Top { get; set; }
        public VContexts Data { get; set; } = new VContexts();
    }

    public class ZZDocsPermission : BLogic
    {
        /// <summary>
        /// A ZZDOCSRIGHT row grants the right.
        /// </summary>
        public bool AccessRight(string uid, string logonId, string right)
        {
            return Rows("SELECT RIGHT_CODE FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logonId, right).Count > 0;
        }
    }

    /// <summary>
    /// The user's data security for TABLE_NAME. Rows whose ZSECURITY_RIGHT is above the user's
    /// SECURITY_RIGHT are left out, when the user has a ZZDATAAUTH row.
    /// </summary>
    public class ZZDataPermission : BLogic
    {
        public string TABLE_NAME { get; set; } = "";
        public VContexts ACCESS_AUTH { get; set; } = new VContexts();

        public void DataAccessRight()
        {
            ACCESS_AUTH = Rows("SELECT * FROM ZZDATAAUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME).FirstOrDefault() ?? new VContexts();
        }

        public void AccessCondition(Condition objCondition)
        {
            if (ACCESS_AUTH.getValue("TABLE_NAME") != TABLE_NAME) DataAccessRight();
            if (ACCESS_AUTH.Count > 0) objCondition.LessThan("ZSECURITY_RIGHT", ACCESS_AUTH.getInteger("SECURITY_RIGHT") + 1);
        }

        public void UpdateCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }

        public void DeleteCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }
    }

    /// <summary>
    /// A user's ZZSETTING row first, then the row with LOGON_ID '', else the default; YES is true.
    /// </summary>
    public class ZZSetting : BLogic
    {
        public bool getBoolean(string code, string defaultValue)
        {
            VContexts objRow = Rows("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0 AND LOGON_ID IN (@p1, @p2) ORDER BY LOGON_ID DESC", code, ZZLOGON_ID, "").FirstOrDefault();
            return (objRow == null ? defaultValue : objRow["SETTING_VALUE"]) == "YES";
        }
    }

    /// <summary>
    /// The current value when not blank, else the ZZDEFAULT value for UID_CODE and the column,
    /// else the current value.
    /// </summary>
    public class ZZDefault : BLogic
    {
        private string Lookup(string column)
        {
            VContexts objRow = Rows("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column).FirstOrDefault();
            return objRow == null ? null : objRow["DEFAULT_VALUE"];
        }

        public string getDefault(string column, string value)
        {
            return string.IsNullOrEmpty(value) ? Lookup(column) ?? value : value;
        }

        public DateTime getDefault(string column, DateTime value)
        {
            return value == DateTime.MinValue ? new XConvert().ToDateTime(Lookup(column)) : value;
        }
    }

    /// <summary>
    /// Loads the SQL_TEXT of a ZZUSQL row into oZZQLite.
    /// </summary>
    public class ZZSQLStatement : BLogic
    {
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; set; }

        public void Process(string usqlCode)
        {
            VContexts objRow = Rows("SELECT SQL_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", usqlCode).FirstOrDefault();
            oZZQLite = new ZZQLite(objRow == null ? "" : objRow["SQL_TEXT"]);
            oZZQLite.Trans = Trans;
            oZZQLite.Restrict = Restrict;
        }
    }

    /// <summary>
    /// A query written "SELECT TABLE.COLUMN, ... FROM ...", its select list as AttributeMappings,
    /// and the filters that Make adds before any ORDER BY, with Restrict as the row limit.
    /// </summary>
    public class ZZQLite : BLogic
    {
        private string _SqlText;
        private List<string> _Where = new List<string>();
        private List<object> _Values = new List<object>();

        public int Restrict { get; set; }
        public string SQLStatement { get; set; } = "";
        public List<AttributeMapping> AttributeMappings { get; set; } = new List<AttributeMapping>();

        public ZZQLite(string sqlText)
        {
            _SqlText = sqlText;
            int iFrom = sqlText.ToUpper().IndexOf(" FROM ");
            if (iFrom < 0) return;
            foreach (string c in sqlText.Substring(7, iFrom - 7).Split(','))
            {
                string[] p = c.Trim().Split('.');
                AttributeMappings.Add(new AttributeMapping { TableName = p[0], ColumnName = p[p.Length - 1], Name = p[p.Length - 1] });
            }
        }

        /// <summary>
        /// kind "": the column contains the text; ZZLOOKUP_ANY_COLUMN: any of the ';'-separated
        /// columns does. A blank column or text adds nothing.
        /// </summary>
        public void AddXWhereClause(string kind, string columns, string text)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(columns)) return;
            string[] oColumns = kind == "ZZLOOKUP_ANY_COLUMN" ? columns.Split(';') : new[] { columns };
            List<string> objOr = new List<string>();
            foreach (string c in oColumns.Where(c => c.Trim() != ""))
            {
                objOr.Add(c + " LIKE @p" + _Values.Count);
                _Values.Add("%" + text + "%");
            }
            if (objOr.Count > 0) _Where.Add("(" + string.Join(" OR ", objOr) + ")");
        }

        public void Make()
        {
            int iOrder = _SqlText.ToUpper().LastIndexOf(" ORDER BY ");
            string sHead = iOrder < 0 ? _SqlText : _SqlText.Substring(0, iOrder);
            if (_Where.Count > 0)
                sHead += (sHead.ToUpper().Contains(" WHERE ") ? " AND " : " WHERE ") + string.Join(" AND ", _Where);
            SQLStatement = sHead + (iOrder < 0 ? "" : _SqlText.Substring(iOrder)) + (Restrict > 0 ? " LIMIT " + Restrict : "");
            Trans.Parameters.AddRange(_Values);
        }
    }

    public class ZZCOLUMN : BLogic
    {
        public bool PK_COLUMN_BIT { get; set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Trans.Keys(table).Contains(column);
        }
    }

    public class XOption : BLogic
    {
    }

    /// <summary>
    /// A small row set: the declared columns and rows of values by column name, each with its
    /// record key in PK_DATA.
    /// </summary>
    public class Wxf
    {
        private Dictionary<string, object> _Row;

        public List<AttributeMapping> Columns { get; set; } = new List<AttributeMapping>();
        public List<Dictionary<string, object>> Rows { get; set; } = new List<Dictionary<string, object>>();
        public string PK_DATA { get; set; } = "";

        public void XDeclareStart()
        {
            Columns = new List<AttributeMapping>();
        }

        public void XDeclare(AttributeMapping objAttributeMapping)
        {
            Columns.Add(objAttributeMapping);
        }

        public void XDeclareFinal()
        {
            Rows = new List<Dictionary<string, object>>();
        }

        public void AddNew()
        {
            _Row = new Dictionary<string, object>();
            PK_DATA = "";
        }

        public object this[string name]
        {
            set { _Row[name] = value; }
        }

        public void Update()
        {
            _Row["PK_DATA"] = PK_DATA;
            Rows.Add(_Row);
        }
    }

    public class XLiveManagement : BLogic
    {
        private static XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance()
        {
            return _Instance;
        }

        /// <summary>
        /// The ZZLIVE row of a live block; empty when there is none.
        /// </summary>
        public VContexts this[string liveBlock]
        {
            get { return Rows("SELECT * FROM ZZLIVE WHERE LIVE_BLOCK = @p0", liveBlock).FirstOrDefault() ?? new VContexts(); }
        }
    }

    /// <summary>
    /// Captions by screen and label id; UID_CODE '' holds those shared by all screens. A missing
    /// caption shows its label id.
    /// </summary>
    public class ZZCaptions : BLogic
    {
        private Dictionary<string, string> _Captions = new Dictionary<string, string>();

        public void LoadCaption()
        {
            foreach (VContexts r in Rows("SELECT * FROM ZZCAPTION"))
                _Captions[r["UID_CODE"] + "|" + r["LABEL_ID"]] = r["CAPTION"];
        }

        public string Caption(string uid, string label)
        {
            string s;
            return _Captions.TryGetValue(uid + "|" + label, out s) || _Captions.TryGetValue("|" + label, out s) ? s : label;
        }

        public string Caption(string label)
        {
            return Caption("", label);
        }
    }

    public class ZZCDF : BLogic
    {
        public List<VContexts> ZZCDFS { get; set; } = new List<VContexts>();

        public void Process()
        {
            ZZCDFS = Rows("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    public class XDepend : BLogic
    {
        public List<string> Depends { get; set; } = new List<string>();

        public void Process()
        {
            Depends = Rows("SELECT COMPONENT_NAME FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE).Select(r => r["COMPONENT_NAME"]).ToList();
        }
    }
}
