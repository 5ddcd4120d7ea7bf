/*
 * Holds one SALESTM row for the sales panel, with properties for its columns plus status,
 * exception and audit values that have no column mapping. UID02122AUI takes the entity from the
 * view, passes it to the _UID02122AM calls, and swaps the returned instance back into the view.
 * Whether it swaps depends on this entity's DATA_STATUS_CODE for retrieves and on its Exceptions
 * count for the other calls. Every string starts as an empty string and the status starts as
 * "Unproven", so a new instance never passes the retrieve check until the status is changed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;

using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
    public class UID02122AE : EntityObject
    {
        /// <summary>
        /// String backing fields start as an empty string, not null, so callers can concatenate or
        /// compare them, for example in PK_DATA, without null checks on a fresh instance.
        /// </summary>
        private string _SALES_CODE = "";
        /// <summary>
        /// AttributeMapping ties the property to the SALESTM column of the same name. Only the
        /// seven properties from SALES_CODE to SALES_GROUP carry it; the properties in the regions
        /// below carry none.
        /// </summary>
        [AttributeMapping(TableName = "SALESTM", ColumnName = "SALES_CODE")]
        public string SALES_CODE
        {
            get { return _SALES_CODE; }
            set { _SALES_CODE = value; }
        }

        private string _SALES_NAME01 = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "SALES_NAME01")]
        public string SALES_NAME01
        {
            get { return _SALES_NAME01; }
            set { _SALES_NAME01 = value; }
        }

        private string _DIRECT_LINE = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "DIRECT_LINE")]
        public string DIRECT_LINE
        {
            get { return _DIRECT_LINE; }
            set { _DIRECT_LINE = value; }
        }

        private string _MAIL_ADDR = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "MAIL_ADDR")]
        public string MAIL_ADDR
        {
            get { return _MAIL_ADDR; }
            set { _MAIL_ADDR = value; }
        }

        /// <summary>
        /// Unlike the string fields this has no initializer, so a new instance holds
        /// default(DateTime), which is DateTime.MinValue, until a value is assigned.
        /// </summary>
        private DateTime _JOIN_DATE;
        [AttributeMapping(TableName = "SALESTM", ColumnName = "JOIN_DATE")]
        public DateTime JOIN_DATE
        {
            get { return _JOIN_DATE; }
            set { _JOIN_DATE = value; }
        }

        private string _SALES_TERM = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "SALES_TERM")]
        public string SALES_TERM
        {
            get { return _SALES_TERM; }
            set { _SALES_TERM = value; }
        }

        private string _SALES_GROUP = "";
        [AttributeMapping(TableName = "SALESTM", ColumnName = "SALES_GROUP")]
        public string SALES_GROUP
        {
            get { return _SALES_GROUP; }
            set { _SALES_GROUP = value; }
        }

        #region "N Meta Data"

       

        /// <summary>
        /// A public field that starts as an empty list, so the handlers in UID02122AUI can read
        /// Count and loop over it without a null check. A Count of 0 after a model call is what
        /// lets those handlers commit and show the returned entity.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();

        private string _DATA_ATVT_CODE = "";
        public string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        /// <summary>
        /// Starts as "Unproven". OnRetrieve only accepts a returned entity whose status is exactly
        /// "Verified", so an entity whose status was never changed is not shown.
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        private string _ATVT_CODE = "";
        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        private string _P_DATA = "";
        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        private Wxf _Wxf = new Wxf();
        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }
        #endregion

        #region "P Data"
        /// <summary>
        /// Computed on each read and not stored. For example, a SALES_CODE of S01 gives the text
        /// "SALES_CODE=S01", which is then passed to ZZGeneral.Base64Encoder. The key name matches
        /// the SALES_CODE key that the PICKUP branch of OnRetrieve reads back.
        /// </summary>
        public string PK_DATA
        {
            get { 
                return ZZGeneral.Base64Encoder("SALES_CODE=" + SALES_CODE);
            }
        }
        #endregion

        #region "W Meta Data"
        private string _USECURITY_CODE1 = "";
        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }

        private string _USECURITY_CODE2 = "";
        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        private string _USECURITY_CODE3 = "";
        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        private string _USECURITY_CODE4 = "";
        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        private string _USECURITY_CODE5 = "";
        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }

        private string _USECURITY_CODE6 = "";
        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        private int _USECURITY_RIGHT = 50;
        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        /// <summary>
        /// The add and change dates are held as strings rather than DateTime, so any formatting or
        /// parsing happens wherever they are set or read.
        /// </summary>
        private string _UZADD_DATE = "";
        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        private string _UZADD_USER = "";
        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        private string _UZCHG_DATE = "";
        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        private string _UZCHG_USER = "";
        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }
        #endregion
    }
}
