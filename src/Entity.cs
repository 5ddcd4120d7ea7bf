/*
 * Declares entity classes that StreamContext maps onto SQLite tables through their
 * AttributeMapping properties. StreamContext takes the table name from the first mapped property,
 * fills each property from the result column of the same name, and writes every mapped property
 * when saving. SALESTMEntity covers SALESTM rows, and SALTERMEntity covers the SALES_TERM column
 * of SALTERM.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// Every mapped column must appear in the rows read, because Fill looks each one up by name in
    /// the result set.
    /// </summary>
    public class SALESTMEntity : EntityObject
    {
        [AttributeMapping(TableName = "SALESTM", ColumnName = "SALES_CODE")] public string SALES_CODE { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "SALES_NAME01")] public string SALES_NAME01 { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "DIRECT_LINE")] public string DIRECT_LINE { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "MAIL_ADDR")] public string MAIL_ADDR { get; set; } = "";
        /// <summary>
        /// A NULL column loads as DateTime.MinValue, and StreamContext binds DateTime.MinValue as
        /// NULL, so an unset date is stored as NULL again.
        /// </summary>
        [AttributeMapping(TableName = "SALESTM", ColumnName = "JOIN_DATE")] public DateTime JOIN_DATE { get; set; }
        [AttributeMapping(TableName = "SALESTM", ColumnName = "SALES_TERM")] public string SALES_TERM { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "SALES_GROUP")] public string SALES_GROUP { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZADD_DATE")] public DateTime ZADD_DATE { get; set; }
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZADD_USER")] public string ZADD_USER { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZCHG_DATE")] public DateTime ZCHG_DATE { get; set; }
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZCHG_USER")] public string ZCHG_USER { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZSECURITY_CODE1")] public string ZSECURITY_CODE1 { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZSECURITY_CODE2")] public string ZSECURITY_CODE2 { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZSECURITY_CODE3")] public string ZSECURITY_CODE3 { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZSECURITY_CODE4")] public string ZSECURITY_CODE4 { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZSECURITY_CODE5")] public string ZSECURITY_CODE5 { get; set; } = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZSECURITY_CODE6")] public string ZSECURITY_CODE6 { get; set; } = "";
        /// <summary>
        /// A NULL loads as 0. ZZDataPermission filters on this column, keeping rows whose value is
        /// at most the user's SECURITY_RIGHT.
        /// </summary>
        [AttributeMapping(TableName = "SALESTM", ColumnName = "ZSECURITY_RIGHT")] public int ZSECURITY_RIGHT { get; set; }
    }

    public class SALTERMEntity : EntityObject
    {
        [AttributeMapping(TableName = "SALTERM", ColumnName = "SALES_TERM")] public string SALES_TERM { get; set; } = "";
    }
}
