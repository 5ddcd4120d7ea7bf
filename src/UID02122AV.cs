/*
 * Builds and renders a web screen for one SALESTM record: a form of fixed and configured fields,
 * permission-gated security and audit captions, a quick-search lookup, toolbars and a paged grid.
 * OnInit reads the request's status data, creates the shared StreamContext and hands it to every
 * helper, then registers the panels, lookup, form and grid with a Window. Render, which needs
 * OnInit to have run, builds the toolbars, turns any quick-search text into a grid filter, writes
 * the view status back and has the Window emit the HTML. setValue copies control text into the
 * entity, and getValue copies the entity back into the controls.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Keeps every control as an instance field, so OnInit, setValue, getValue and Render all work
    /// on the same objects within one request.
    /// </summary>
    public class UID02122AV
    {
        /// <summary>
        /// Used as the source tag in the ZZTrace calls.
        /// </summary>
        private const string ZFILE_NAME = "UID02122AV";
        /// <summary>
        /// Passed to the grid panel as its ZZMUKI_EDITION.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Starts empty but is replaced in OnInit by the panels dbTab creates, so anything written
        /// here before OnInit is dropped; getValue and Render write keyed values into it under
        /// UID_CODE.
        /// </summary>
        private WebPanels objWebPanels = new WebPanels();
        private XForm oXForm;
        /// <summary>
        /// Null until OnInit creates it from DbName; the same instance is then given to every
        /// helper, so helpers configured before that point would get null.
        /// </summary>
        private StreamContext Trans;
        private XEventArgs objXEventArgs = new XEventArgs();

        ZZDocsPermission _DocsPermission = new ZZDocsPermission();

        /// <summary>
        /// Keyed status store for the request, filled from the HttpContext in OnInit; missing
        /// entries are compared against "" throughout.
        /// </summary>
        XStatus _STATUS_DATA = new XStatus();
        /// <summary>
        /// Its Text, with that of _WebOption, decides in Render whether a filter is added to the
        /// grid; both are reachable through ZZLookup and ZZWebOption.
        /// </summary>
        WebLookup _WebLookup = new WebLookup();
        WebOption _WebOption = new WebOption();
        Window oWindow = new Window();
        /// <summary>
        /// Replaced in Render by the basic toolbar's buttons before it is added to the window.
        /// </summary>
        WebBTNS objWebBTNS  = new WebBTNS();
        WebCellsPanel _WebCellsPanel = new WebCellsPanel();

        /// <summary>
        /// Security-code and audit captions: getValue always fills their Text, but OnInit adds them
        /// to the form only when the logged-on user has the SECURITY_CODE access right.
        /// </summary>
        WebCaption objSALESTM_USECURITY_CODE1 = new WebCaption();
        WebCaption objSALESTM_USECURITY_CODE2 = new WebCaption();
        WebCaption objSALESTM_USECURITY_CODE3 = new WebCaption();
        WebCaption objSALESTM_USECURITY_CODE4 = new WebCaption();
	    WebCaption objSALESTM_USECURITY_CODE5 = new WebCaption();
	    WebCaption objSALESTM_USECURITY_CODE6 = new WebCaption();
	    WebCaption objSALESTM_UZADD_DATE = new WebCaption();
	    WebCaption objSALESTM_UZADD_USER = new WebCaption();
	    WebCaption objSALESTM_UZCHG_DATE = new WebCaption();
	    WebCaption objSALESTM_UZCHG_USER = new WebCaption();

        WebCaption objSALESTM_USECURITY_RIGHT = new WebCaption();
        WebCaption objSALESTM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// Hidden field that OnInit adds to the form unconditionally.
        /// </summary>
        WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        /// <summary>
        /// Added through AuthObject outside the permission check, with its Text fixed in OnInit.
        /// </summary>
        WebCaption objSALESTM_XUID_CODE = new WebCaption();

        /// <summary>
        /// Collects the configured-field components in the order CDFProcess returns them; each is
        /// also added to the form.
        /// </summary>
        List<AComponent> _ZZCDFElect = new List<AComponent>();

        /// <summary>
        /// Handed to the window just before it renders.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        /// <summary>
        /// Reads the posted control text into the entity; JOIN_DATE goes through
        /// _Convert.ToDateTime, and the others through ToString.
        /// </summary>
        public void setValue()
        {
            _UID02122AEntity.SALES_CODE = _Convert.ToString(objSALESTM_SALES_CODE.Text);
            // On the first request, where IsPostBack is empty, a non-empty lnk_SALESTM_SALES_CODE
            // request value replaces the code taken from the text box; postbacks always keep the
            // text box value.
            if(_STATUS_DATA["IsPostBack"]=="")
            {
               if(ZZGeneral.XRequest("lnk_SALESTM_SALES_CODE")!="")
              {
                 _UID02122AEntity.SALES_CODE = ZZGeneral.XRequest("lnk_SALESTM_SALES_CODE");
               }
            }
            _UID02122AEntity.SALES_NAME01 = _Convert.ToString(objSALESTM_SALES_NAME01.Text);
            _UID02122AEntity.DIRECT_LINE = _Convert.ToString(objSALESTM_DIRECT_LINE.Text);
            _UID02122AEntity.MAIL_ADDR = _Convert.ToString(objSALESTM_MAIL_ADDR.Text);
            _UID02122AEntity.JOIN_DATE = _Convert.ToDateTime(objSALESTM_JOIN_DATE.Text);
            _UID02122AEntity.SALES_TERM = _Convert.ToString(objSALESTM_SALES_TERM.Text);
            _UID02122AEntity.SALES_GROUP = _Convert.ToString(objSALESTM_SALES_GROUP.Text);

        }

        /// <summary>
        /// Reverse of setValue: pushes the entity's values into the controls and also stores
        /// SALES_CODE in the panels under the key XSALES_CODE.
        /// </summary>
        public void getValue()
        {
            objWebPanels[UID_CODE, "XSALES_CODE"] = _Convert.ToString(_UID02122AEntity.SALES_CODE);
            objSALESTM_SALES_CODE.Text = _Convert.ToString(_UID02122AEntity.SALES_CODE);
            objSALESTM_SALES_NAME01.Text = _Convert.ToString(_UID02122AEntity.SALES_NAME01);
            objSALESTM_DIRECT_LINE.Text = _Convert.ToString(_UID02122AEntity.DIRECT_LINE);
            objSALESTM_MAIL_ADDR.Text = _Convert.ToString(_UID02122AEntity.MAIL_ADDR);
            objSALESTM_JOIN_DATE.Text = _Convert.ToString(_UID02122AEntity.JOIN_DATE);
            objSALESTM_SALES_TERM.Text = _Convert.ToString(_UID02122AEntity.SALES_TERM);
            objSALESTM_SALES_GROUP.Text = _Convert.ToString(_UID02122AEntity.SALES_GROUP);

            // Security and audit values are assigned as they are, without _Convert; only
            // USECURITY_RIGHT is turned into text with ToString.
            objSALESTM_USECURITY_CODE1.Text = _UID02122AEntity.USECURITY_CODE1;
            objSALESTM_USECURITY_CODE2.Text = _UID02122AEntity.USECURITY_CODE2;
            objSALESTM_USECURITY_CODE3.Text = _UID02122AEntity.USECURITY_CODE3;
            objSALESTM_USECURITY_CODE4.Text = _UID02122AEntity.USECURITY_CODE4;
            objSALESTM_USECURITY_CODE5.Text = _UID02122AEntity.USECURITY_CODE5;
            objSALESTM_USECURITY_CODE6.Text = _UID02122AEntity.USECURITY_CODE6;
            objSALESTM_USECURITY_RIGHT.Text = _UID02122AEntity.USECURITY_RIGHT.ToString();
            objSALESTM_UZADD_DATE.Text = _UID02122AEntity.UZADD_DATE;
            objSALESTM_UZADD_USER.Text = _UID02122AEntity.UZADD_USER;
            objSALESTM_UZCHG_DATE.Text = _UID02122AEntity.UZCHG_DATE;
            objSALESTM_UZCHG_USER.Text = _UID02122AEntity.UZCHG_USER;
        }

        /// <summary>
        /// Must run before Render and before setValue or getValue are relied on: it sets UID_CODE
        /// and DbName, opens Trans, and configures _Convert and _Captions, which the other methods
        /// use.
        /// </summary>
        public void OnInit(System.Web.HttpContext objHttpContext)
        {
            //設定程式代號
            UID_CODE = "UID02122A";
            DbName = ZZGeneral.DbName();

            // The status store is initialized before anything reads it, and records this screen's
            // UID and query codes for later use.
            _STATUS_DATA.OnInit(objHttpContext);
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02122A";

            // Copies session-level values into properties; Render later writes the two ZZVIEW
            // values back so the next request sees them.
            ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            // LOGON_ID always comes from the live-management block named by ZZLiveBlock;
            // LOGON_LANG is read from there only when the status data gave an empty language.
            XLiveManagement objLm = XLiveManagement.getInstance();
            objLm.DbName = DbName;
            ZZLOGON_ID = objLm[ZZLiveBlock].getValue("LOGON_ID");
            if (LOGON_LANG == "")
            {
                LOGON_LANG = objLm[ZZLiveBlock].getValue("LOGON_LANG");
            }

            // _Convert needs the live block and Trans before setValue or getValue convert
            // anything.
            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            // A fresh caption source bound to DbName; LoadCaption runs further down before any
            // Caption lookup.
            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;

            _DocsPermission.Trans = Trans;

            //----- Render 功能面板 BEGIN------------
            dbTab objTab = new dbTab();
            // dbTab builds the panel set for this UID, and that set replaces objWebPanels before
            // it is attached to the window.
            objTab.UID_CODE = UID_CODE;
            objTab.Trans = Trans;
            objTab.Create();
            objWebPanels = objTab.Panels;

            oWindow.AddPanels(objWebPanels);
            oWindow.Trans = Trans;
            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG = LOGON_LANG;
            ZZSetting objSetting = new ZZSetting();
            objSetting.Trans = Trans;
            //----- Render 功能面板 END------------

            //----- Render 放置WebOption資料 BEGIN------------
            _Captions.LoadCaption();
            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
            // When the ZZLOOKUP_ANY_COLUMN setting is true, an any-column entry is added first and
            // the option list's status and stage are set to HIDDEN; otherwise the list stays in
            // VIEW with only the per-column entries.
            bool blnAC = objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (blnAC)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }
            // Each option pairs a column key with its caption; the same six keys form the
            // any-column mapping in Render.
            _WebOption.Add("SALESTM.SALES_CODE", _Captions.Caption(UID_CODE, "lbl_SALES_CODE"));
            _WebOption.Add("SALESTM.SALES_NAME01", _Captions.Caption(UID_CODE, "lbl_SALES_NAME01"));
            _WebOption.Add("SALESTM.DIRECT_LINE", _Captions.Caption(UID_CODE, "lbl_DIRECT_LINE"));
            _WebOption.Add("SALESTM.MAIL_ADDR", _Captions.Caption(UID_CODE, "lbl_MAIL_ADDR"));
            _WebOption.Add("SALESTM.SALES_TERM", _Captions.Caption(UID_CODE, "lbl_SALES_TERM"));
            _WebOption.Add("SALESTM.SALES_GROUP", _Captions.Caption(UID_CODE, "lbl_SALES_GROUP"));
            // The lookup runs query QDD02122A against the option list above and is registered with
            // the window.
            _WebLookup.UGET_CODE = "QDD02122A";
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);
            //----- Render 放置WebOption資料 END------------
           

            //-----Option------
            XOption objXOption = new XOption();
            objXOption.UID_CODE = UID_CODE;
            objXOption.Trans = Trans;
            //----- Required And Depend -----
            XDepend objXDepend = new XDepend();
            objXDepend.UID_CODE = UID_CODE;
            objXDepend.Trans = Trans;
            // ------ 週期性元件過程

            ZZCDF CDFProcess = new ZZCDF();
            CDFProcess.UID_CODE = UID_CODE;
            CDFProcess.Trans = Trans;
            //-----Option------

            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;


            // Fixed-field pattern: Name is the control id, Caption comes from the UID's label set,
            // and Index is numbered in thousands (102000 for the code up to 111000 for the group).
            // Only the code's STATUS_CODE is ADDNEW alone; the other fields list ADDNEW,UPDATE.
            objSALESTM_SALES_CODE.Name = "Txt_SALESTM_SALES_CODE";
            objSALESTM_SALES_CODE.OnBlurEvents = "";
            objSALESTM_SALES_CODE.Length = 8;
            objSALESTM_SALES_CODE.Height = 0;
            objSALESTM_SALES_CODE.Decimal_Point = 0;
            objSALESTM_SALES_CODE.STATUS_CODE = "ADDNEW";
            // Code and name are the only compulsory fixed fields.
            objSALESTM_SALES_CODE.Compulsory = true;
            objSALESTM_SALES_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_SALES_CODE");
            objSALESTM_SALES_CODE.COLSPAN = 1;
            objSALESTM_SALES_CODE.ROWSPAN = 1;
            objSALESTM_SALES_CODE.Index = 102000;
            objSALESTM_SALES_CODE.NEW_LINE = true;
            objSALESTM_SALES_CODE.NEW_CELL = true;
            objSALESTM_SALES_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objSALESTM_SALES_CODE);

            objSALESTM_SALES_NAME01.Name = "Txt_SALESTM_SALES_NAME01";
            objSALESTM_SALES_NAME01.OnBlurEvents = "";
            objSALESTM_SALES_NAME01.Length = 40;
            objSALESTM_SALES_NAME01.Height = 0;
            objSALESTM_SALES_NAME01.Decimal_Point = 0;
            objSALESTM_SALES_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            objSALESTM_SALES_NAME01.Compulsory = true;
            objSALESTM_SALES_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_SALES_NAME01");
            objSALESTM_SALES_NAME01.COLSPAN = 1;
            objSALESTM_SALES_NAME01.ROWSPAN = 1;
            objSALESTM_SALES_NAME01.Index = 103000;
            objSALESTM_SALES_NAME01.NEW_LINE = true;
            objSALESTM_SALES_NAME01.NEW_CELL = true;
            objSALESTM_SALES_NAME01.LINE_REVEAL = false;
            oXForm.AddObject(objSALESTM_SALES_NAME01);

            objSALESTM_DIRECT_LINE.Name = "Txt_SALESTM_DIRECT_LINE";
            objSALESTM_DIRECT_LINE.OnBlurEvents = "";
            objSALESTM_DIRECT_LINE.Length = 20;
            objSALESTM_DIRECT_LINE.Height = 0;
            objSALESTM_DIRECT_LINE.Decimal_Point = 0;
            objSALESTM_DIRECT_LINE.STATUS_CODE = "ADDNEW,UPDATE";
            objSALESTM_DIRECT_LINE.Compulsory = false;
            objSALESTM_DIRECT_LINE.Caption = _Captions.Caption(UID_CODE, "lbl_DIRECT_LINE");
            objSALESTM_DIRECT_LINE.COLSPAN = 1;
            objSALESTM_DIRECT_LINE.ROWSPAN = 1;
            objSALESTM_DIRECT_LINE.Index = 107000;
            objSALESTM_DIRECT_LINE.NEW_LINE = true;
            objSALESTM_DIRECT_LINE.NEW_CELL = true;
            objSALESTM_DIRECT_LINE.LINE_REVEAL = false;
            oXForm.AddObject(objSALESTM_DIRECT_LINE);

            objSALESTM_MAIL_ADDR.Name = "Txt_SALESTM_MAIL_ADDR";
            objSALESTM_MAIL_ADDR.OnBlurEvents = "";
            objSALESTM_MAIL_ADDR.Length = 40;
            objSALESTM_MAIL_ADDR.Height = 0;
            objSALESTM_MAIL_ADDR.Decimal_Point = 0;
            objSALESTM_MAIL_ADDR.STATUS_CODE = "ADDNEW,UPDATE";
            objSALESTM_MAIL_ADDR.Compulsory = false;
            objSALESTM_MAIL_ADDR.Caption = _Captions.Caption(UID_CODE, "lbl_MAIL_ADDR");
            objSALESTM_MAIL_ADDR.COLSPAN = 1;
            objSALESTM_MAIL_ADDR.ROWSPAN = 1;
            objSALESTM_MAIL_ADDR.Index = 108000;
            objSALESTM_MAIL_ADDR.NEW_LINE = true;
            objSALESTM_MAIL_ADDR.NEW_CELL = true;
            objSALESTM_MAIL_ADDR.LINE_REVEAL = false;
            oXForm.AddObject(objSALESTM_MAIL_ADDR);

            objSALESTM_JOIN_DATE.Name = "Txt_SALESTM_JOIN_DATE";
            objSALESTM_JOIN_DATE.OnBlurEvents = "";
            // The date box is given Length 0, where the text fields get 8, 20 or 40.
            objSALESTM_JOIN_DATE.Length = 0;
            objSALESTM_JOIN_DATE.Height = 0;
            objSALESTM_JOIN_DATE.Decimal_Point = 0;
            objSALESTM_JOIN_DATE.STATUS_CODE = "ADDNEW,UPDATE";
            objSALESTM_JOIN_DATE.Compulsory = false;
            objSALESTM_JOIN_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_JOIN_DATE");
            objSALESTM_JOIN_DATE.COLSPAN = 1;
            objSALESTM_JOIN_DATE.ROWSPAN = 1;
            objSALESTM_JOIN_DATE.Index = 109000;
            objSALESTM_JOIN_DATE.NEW_LINE = true;
            objSALESTM_JOIN_DATE.NEW_CELL = true;
            objSALESTM_JOIN_DATE.LINE_REVEAL = false;
            // Only the date box gets a Title, taken from a shared label not keyed by UID.
            objSALESTM_JOIN_DATE.Title = _Captions.Caption("lbl_Date_Column_Title");
            oXForm.AddObject(objSALESTM_JOIN_DATE);

            objSALESTM_SALES_TERM.Name = "Txt_SALESTM_SALES_TERM";
            objSALESTM_SALES_TERM.OnBlurEvents = "";
            objSALESTM_SALES_TERM.Length = 8;
            objSALESTM_SALES_TERM.Height = 0;
            objSALESTM_SALES_TERM.Decimal_Point = 0;
            objSALESTM_SALES_TERM.STATUS_CODE = "ADDNEW,UPDATE";
            objSALESTM_SALES_TERM.Compulsory = false;
            objSALESTM_SALES_TERM.Caption = _Captions.Caption(UID_CODE, "lbl_SALES_TERM");
            objSALESTM_SALES_TERM.COLSPAN = 1;
            objSALESTM_SALES_TERM.ROWSPAN = 1;
            objSALESTM_SALES_TERM.Index = 110000;
            objSALESTM_SALES_TERM.NEW_LINE = true;
            objSALESTM_SALES_TERM.NEW_CELL = true;
            objSALESTM_SALES_TERM.LINE_REVEAL = false;
            oXForm.AddObject(objSALESTM_SALES_TERM);
            // Sales term gets a browser with UGET_CODE SALES_TERM and ACTIVE_FIELD
            // SALTERM.SALES_TERM; the OnBlurEvents set empty above is replaced by a RefreshData
            // client call, and the later assignment is the one kept.
            objSALESTM_SALES_TERM.Browser = objSALESTM_SALES_TERMBrw;
            objSALESTM_SALES_TERMBrw.UGET_CODE = "SALES_TERM";
            objSALESTM_SALES_TERMBrw.Data_Viewer = "";
            objSALESTM_SALES_TERMBrw.ACTIVE_FIELD = "SALTERM.SALES_TERM";
            objSALESTM_SALES_TERM.OnBlurEvents = "RefreshData('SALES_TERM','XREF','Txt_SALESTM_SALES_TERM');";
            objSALESTM_SALES_TERM.UGET_CODE = "SALES_TERM";

            objSALESTM_SALES_GROUP.Name = "Txt_SALESTM_SALES_GROUP";
            objSALESTM_SALES_GROUP.OnBlurEvents = "";
            objSALESTM_SALES_GROUP.Length = 8;
            objSALESTM_SALES_GROUP.Height = 0;
            objSALESTM_SALES_GROUP.Decimal_Point = 0;
            objSALESTM_SALES_GROUP.STATUS_CODE = "ADDNEW,UPDATE";
            objSALESTM_SALES_GROUP.Compulsory = false;
            objSALESTM_SALES_GROUP.Caption = _Captions.Caption(UID_CODE, "lbl_SALES_GROUP");
            objSALESTM_SALES_GROUP.COLSPAN = 1;
            objSALESTM_SALES_GROUP.ROWSPAN = 1;
            objSALESTM_SALES_GROUP.Index = 111000;
            objSALESTM_SALES_GROUP.NEW_LINE = true;
            objSALESTM_SALES_GROUP.NEW_CELL = true;
            objSALESTM_SALES_GROUP.LINE_REVEAL = false;
            oXForm.AddObject(objSALESTM_SALES_GROUP);

            //開始顯示週期性欄位名稱

            CDFProcess.Process();
            foreach (VContexts objZZData in CDFProcess.ZZCDFS)
            {
                AComponent objComponent;
                // Picks the control type from CDF_TP_CODE: D gives a date box, L a check box, N a
                // float box, and any other value, including empty, a text box.
                if (objZZData.getValue("CDF_TP_CODE") == "D")
                {
                    objComponent = new WebDateBox();
                }
                else if (objZZData.getValue("CDF_TP_CODE") == "L")
                {
                    objComponent = new WebCheckBox();
                }
                else if (objZZData.getValue("CDF_TP_CODE") == "N")
                {
                    objComponent = new WebFloatBox();
                }
                else
                {
                    objComponent = new WebTextBox();
                }
                // Ids are prefixed with Txt_CDF_, e.g. CDF_CODE A1 becomes Txt_CDF_A1. Length,
                // decimals and status come from the configuration row.
                objComponent.Name = "Txt_CDF_" + objZZData.getValue("CDF_CODE");
                objComponent.Length = objZZData.getInteger("CDF_LENGTH");
                // Configured fields use Height 1, where the fixed fields use 0.
                objComponent.Height = 1;
                objComponent.Decimal_Point = objZZData.getInteger("DECIMAL_POINT");
                objComponent.STATUS_CODE = objZZData.getValue("STATUS_CODE");
                // A field is compulsory exactly when its column is not nullable.
                objComponent.Compulsory = !objZZData.getBoolean("COLUMN_NULLABLE");
                // A non-empty LABEL_ID is looked up as a caption; otherwise the configured
                // CDF_NAME01 text is shown as is.
                if (objZZData.getValue("LABEL_ID") != "")
                {
                    objComponent.Caption = _Captions.Caption(UID_CODE, objZZData.getValue("LABEL_ID"));
                }
                else
                {
                    objComponent.Caption = objZZData.getValue("CDF_NAME01");
                }
                objComponent.COLSPAN = 1;
                objComponent.ROWSPAN = 1;
                // Index comes from the row's ORDINAL, in the same numeric property the fixed
                // fields fill with 102000 to 111000.
                objComponent.Index = objZZData.getInteger("ORDINAL");
                objComponent.NEW_LINE = true;
                objComponent.NEW_CELL = true;
                objComponent.LINE_REVEAL = false;
                _ZZCDFElect.Add(objComponent);
                oXForm.AddObject(objComponent);
            }
            //---- Auth ------
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                 // NEW_LINE is set true on codes 1, 3 and 5, on USECURITY_RIGHT and on both dates,
                 // and left at its default on the caption that follows each; USTAGE_CODE sets it
                 // false explicitly.
                 objSALESTM_USECURITY_CODE1.NEW_LINE = true;
                 objSALESTM_USECURITY_CODE1.Name = "Txt_SALESTM_USECURITY_CODE1";
                 objSALESTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                 oXForm.AuthObject(objSALESTM_USECURITY_CODE1);
                 objSALESTM_USECURITY_CODE2.Name = "Txt_SALESTM_USECURITY_CODE2";
                 objSALESTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                 oXForm.AuthObject(objSALESTM_USECURITY_CODE2);
                 objSALESTM_USECURITY_CODE3.NEW_LINE = true;
                 objSALESTM_USECURITY_CODE3.Name = "Txt_SALESTM_USECURITY_CODE3";
                 objSALESTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                 oXForm.AuthObject(objSALESTM_USECURITY_CODE3);
                 objSALESTM_USECURITY_CODE4.Name = "Txt_SALESTM_USECURITY_CODE4";
                 objSALESTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                 oXForm.AuthObject(objSALESTM_USECURITY_CODE4);
                 objSALESTM_USECURITY_CODE5.NEW_LINE = true;
                 objSALESTM_USECURITY_CODE5.Name = "Txt_SALESTM_USECURITY_CODE5";
                 objSALESTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                 oXForm.AuthObject(objSALESTM_USECURITY_CODE5);
                 objSALESTM_USECURITY_CODE6.Name = "Txt_SALESTM_USECURITY_CODE6";
                 objSALESTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                 oXForm.AuthObject(objSALESTM_USECURITY_CODE6);
                 objSALESTM_USECURITY_RIGHT.NEW_LINE = true;
                 objSALESTM_USECURITY_RIGHT.Name = "Txt_SALESTM_USECURITY_RIGHT";
                 objSALESTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                 oXForm.AuthObject(objSALESTM_USECURITY_RIGHT);
                 objSALESTM_USTAGE_CODE.NEW_LINE = false;
                 objSALESTM_USTAGE_CODE.Name = "Txt_SALESTM_USTAGE_CODE";
                 objSALESTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                 oXForm.AuthObject(objSALESTM_USTAGE_CODE);
                 objSALESTM_UZADD_DATE.NEW_LINE = true;
                 objSALESTM_UZADD_DATE.Name = "Txt_SALESTM_UZADD_DATE";
                 objSALESTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                 oXForm.AuthObject(objSALESTM_UZADD_DATE);
                 objSALESTM_UZADD_USER.Name = "Txt_SALESTM_UZADD_USER";
                 objSALESTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                 oXForm.AuthObject(objSALESTM_UZADD_USER);
                 objSALESTM_UZCHG_DATE.NEW_LINE = true;
                 objSALESTM_UZCHG_DATE.Name = "Txt_SALESTM_UZCHG_DATE";
                 objSALESTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                 oXForm.AuthObject(objSALESTM_UZCHG_DATE);
                 objSALESTM_UZCHG_USER.Name = "Txt_SALESTM_UZCHG_USER";
                 objSALESTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                 oXForm.AuthObject(objSALESTM_UZCHG_USER);
            }

            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            // Index 102002 falls between the sales code (102000) and the name (103000).
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

            objSALESTM_XUID_CODE.NEW_LINE = true;
            objSALESTM_XUID_CODE.Name = "Txt_SALESTM_XUID_CODE";
            objSALESTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            // Always shows the fixed UID text, whatever the permission result.
            objSALESTM_XUID_CODE.Text = "UID02122A";
            oXForm.AuthObject(objSALESTM_XUID_CODE);
            _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            //----Load A Caption

            objXDepend.Process();
            oXForm.AddXDepend(objXDepend.Depends);
            oWindow.AddWebForm(oXForm);

            //----- WxF初始化 BEGIN--------
            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID02122A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            _WebCellsPanel.PageSize = 15;
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            // USQL_CODE was just set to a non-empty value, so the grid is added to the window
            // here.
            if (_WebCellsPanel.USQL_CODE != "")
            {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }
            //----- WxF初始化 END--------

            oWindow.DbName = DbName;
            // Initialized last, once panels, lookup, form and grid are attached.
            oWindow.OnInit(objHttpContext);
        }

        /// <summary>
        /// Expects OnInit to have run in the same request, since it uses Trans, the window and the
        /// grid panel OnInit configured.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter)
        {

            // Publishes the grid's view status and the current stage into the panels for this UID.
            objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;


            //----- Base Toolbar BEGIN--------
            dbToolbar objToolbar = new dbToolbar();
            objToolbar.BTNS_CODE = "BASIC;";
            objToolbar.UID_CODE = UID_CODE;
            objToolbar.Trans = Trans;
            objToolbar.DATA_STATUS_CODE = _UID02122AEntity.DATA_STATUS_CODE;
            objToolbar.Process();
            objWebBTNS = objToolbar.XWebBTNS;
            //-------------------FUNS----------------

            ZZBTNS objFUNS = new ZZBTNS();
            objFUNS.BTNS_CODE = "UID02122A_FUNS;Basic_VFS";
            objFUNS.UID_CODE = UID_CODE;
            objFUNS.BTN_CLASS_CODE = "FUNS";
            objFUNS.Trans = Trans;
            objFUNS.DATA_STATUS_CODE = _UID02122AEntity.DATA_STATUS_CODE;
            objFUNS.Process();

            //User Toolbar
            ZZBTNS objPRINT = new ZZBTNS();
            objPRINT.BTNS_CODE = "ADVANCE;UID02122A";
            objPRINT.UID_CODE = UID_CODE;
            objPRINT.BTN_CLASS_CODE = "PRINT";
            objPRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objPRINT.Trans = Trans;
            objPRINT.DATA_STATUS_CODE = _UID02122AEntity.DATA_STATUS_CODE;
            objPRINT.Process();

            oWindow.AddToolBar(objWebBTNS);
            // Shows the current stage in its caption and writes both view values back into the
            // status data for the next request.
            objSALESTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            // The grid is positioned on the entity's primary key data.
            _WebCellsPanel.Pointer_Value = _UID02122AEntity.PK_DATA;

            if (_WebCellsPanel.USQL_CODE != "")
            {
                // A filter is added only when both the chosen option and the lookup text are
                // non-empty; otherwise the grid runs unfiltered.
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
				    //表頭與後Query的對應Mapping 表,關係式為 表頭;後Query
                    string fieldMapping = "";
                    fieldMapping += ";SALESTM.SALES_CODE";
                    fieldMapping += ";SALESTM.SALES_NAME01";
                    fieldMapping += ";SALESTM.DIRECT_LINE";
                    fieldMapping += ";SALESTM.MAIL_ADDR";
                    fieldMapping += ";SALESTM.SALES_TERM";
                    fieldMapping += ";SALESTM.SALES_GROUP";
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    // Option text containing a semicolon is passed as a column list in any-column
                    // mode. The bare ZZLOOKUP_ANY_COLUMN key expands to the six-column mapping.
                    // Anything else is one column, e.g. option SALESTM.MAIL_ADDR with lookup abc
                    // gives AddXWhereClause("", "SALESTM.MAIL_ADDR", "abc").
                    if (_WebOption.Text.IndexOf(";") >= 0)
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text,
                    _WebLookup.Text);
                    }
                    else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", fieldMapping, _WebLookup.Text);
                    }
                    else
                    {
                        _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                    }
                }
            }
            // Must follow the filter calls so the query includes them.
            _WebCellsPanel.Process();
            // The window receives the status data, UID, an empty template, Trans and the exception
            // list before it writes the page.
            oWindow.WindowsStatus = _STATUS_DATA;
            oWindow.UID_CODE = UID_CODE;
            oWindow.Template = "";

            oWindow.Trans = Trans;
            oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);

           
        }

        #region property
       
        /// <summary>
        /// Shared record: setValue writes it, getValue reads it, and Render takes its
        /// DATA_STATUS_CODE and PK_DATA; the Entity setter can swap in another instance.
        /// </summary>
        UID02122AE _UID02122AEntity = new UID02122AE();

        public UID02122AE Entity
        {
            get { return _UID02122AEntity; }
            set { _UID02122AEntity = value; }
        }
        /// <summary>
        /// Field initializers run before any method, so these controls exist even though they are
        /// declared below the code that uses them.
        /// </summary>
        WebTextBox objSALESTM_SALES_CODE = new WebTextBox();
        WebTextBox objSALESTM_SALES_NAME01 = new WebTextBox();
        WebTextBox objSALESTM_DIRECT_LINE = new WebTextBox();
        WebTextBox objSALESTM_MAIL_ADDR = new WebTextBox();
        WebDateBox objSALESTM_JOIN_DATE = new WebDateBox();
        /// <summary>
        /// The browser is attached to the sales term box in OnInit.
        /// </summary>
        WebTextBox objSALESTM_SALES_TERM = new WebTextBox(); WebBrowser objSALESTM_SALES_TERMBrw = new WebBrowser();
        WebTextBox objSALESTM_SALES_GROUP = new WebTextBox();

        private string _ATVT_CODE = "";
        /// <summary>
        /// Passes straight through to the lookup's Text, which Render tests before filtering.
        /// </summary>
        public string ZZLookup
        {
            get { return _WebLookup.Text; }
            set { _WebLookup.Text = value; }
        }

        /// <summary>
        /// Passes straight through to the option list's Text, which selects the filter mode in
        /// Render.
        /// </summary>
        public string ZZWebOption
        {
            get { return _WebOption.Text; }
            set { _WebOption.Text = value; }
        }
        /// <summary>
        /// Replaced in OnInit, so a value assigned earlier does not reach the window.
        /// </summary>
        public WebPanels ZZPanels
        {
            get { return objWebPanels; }
            set { objWebPanels = value; }
        }
        private string _DbName = "";
        /// <summary>
        /// OnInit overwrites this from ZZGeneral.DbName, so a value set beforehand is not kept.
        /// </summary>
        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        private string _ZZLiveBlock = "";
        /// <summary>
        /// Read from the status data in OnInit; names the live-management block that supplies the
        /// logon id and, when needed, the language.
        /// </summary>
        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }
        private string _ZZLOGON_ID = "";
        /// <summary>
        /// Used as the user in the SECURITY_CODE access check.
        /// </summary>
        public string ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }

        /// <summary>
        /// Defaults to NONE and is exposed through DATA_STATUS_CODE; the toolbars read the entity's
        /// DATA_STATUS_CODE instead.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        private string _LOGON_LANG = "";
        private string _ZZEventOpts = "";
        public string ZZEventOpts
        {
            get { return _ZZEventOpts; }
            set { _ZZEventOpts = value; }
        }
        private string _ZZVIEW_STATUS_CODE = "";
        /// <summary>
        /// Loaded in OnInit, then written back to the status data and given to the window and grid
        /// in Render.
        /// </summary>
        public string ZZVIEW_STATUS_CODE
        {
            get { return _ZZVIEW_STATUS_CODE; }
            set { _ZZVIEW_STATUS_CODE = value; }
        }
        private string _ZZVIEW_STAGEU_CODE = "";
        /// <summary>
        /// Also shown in the stage caption and passed to the print buttons.
        /// </summary>
        public string ZZVIEW_STAGEU_CODE
        {
            get { return _ZZVIEW_STAGEU_CODE; }
            set { _ZZVIEW_STAGEU_CODE = value; }
        }

        private string _ZZEventStatus = "";
        public string ZZEventStatus
        {
            get { return _ZZEventStatus; }
            set { _ZZEventStatus = value; }
        }
        private string _ZZEventStage = "";
        public string ZZEventStage
        {
            get { return _ZZEventStage; }
            set { _ZZEventStage = value; }
        }
        private string _ZZEventArgs = "";
        /// <summary>
        /// Passed to the grid panel in Render.
        /// </summary>
        public string ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value; }
        }
        /// <summary>
        /// Comes from the status data, with the live block as fallback when empty, and is given to
        /// the window.
        /// </summary>
        public string LOGON_LANG
        {
            get { return _LOGON_LANG; }
            set { _LOGON_LANG = value; }
        }
        /// <summary>
        /// OnInit assigns the same value again; it keys captions, panels, toolbars and the grid.
        /// </summary>
        private string UID_CODE = "UID02122A";
        /// <summary>
        /// Configured with the live block and Trans in OnInit before setValue or getValue use it.
        /// </summary>
        private XConvert _Convert = new XConvert();
        /// <summary>
        /// OnInit replaces this instance with one bound to DbName.
        /// </summary>
        private ZZCaptions _Captions = new ZZCaptions();

        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }
        
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE;}
            set { _DATA_STATUS_CODE=value;}
        }
        #endregion
    }
}
