/*
 * Renders screens as HTML through ASP.NET's IHttpHandler. BaseAction takes a request through
 * OnInit, Process and Render, dispatching on the ZZEventArgs field that the page's XEvent script
 * posts back. Each component derives from AComponent and writes its own inputs. Window assembles
 * the page and carries state in hidden fields: the XStatus values, the WebPanels text and each
 * grid's page number. Grid data come from a stored ZZUSQL query turned into a ZZQLite, filtered,
 * read through QueryRows and held in a Wxf row set whose PK_DATA carries each row's key. Captions
 * come from ZZCAPTION through ZZCaptions, keyed by screen and "lbl_" label ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// One HTTP request of a screen: OnInit, Process, Render. Process dispatches ZZEventArgs,
    /// "action:defined".
    /// </summary>
    public abstract class BaseAction : IHttpHandler
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string ZZVIEW_STATUS_CODE { get; set; } = "";

        /// <summary>
        /// False makes ASP.NET create a handler per request instead of reusing one, since each
        /// instance holds that request's state.
        /// </summary>
        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext objHttpContext)
        {
            // OnInit must fill ZZEventArgs and the other request values before Process reads them.
            // Render comes last so the page shows the outcome.
            OnInit(objHttpContext);
            Process();
            HtmlTextWriter objWriter = new HtmlTextWriter(objHttpContext.Response.Output);
            Render(objWriter);
            objWriter.Flush();
        }

        public virtual void Process()
        {
            // The text splits at the first ':' only. "RETRIEVE:PICKUP:7" gives the action RETRIEVE
            // and the defined code "PICKUP:7"; "UPDATE" gives a defined code of "".
            string[] oEvent = ZZEventArgs.Split(new[] { ':' }, 2);
            string cDefined_Code = oEvent.Length > 1 ? oEvent[1] : "";
            switch (oEvent[0])
            {
                // An empty event, as on a first request or after a page button, is handled as a
                // retrieve.
                case "":
                case "RETRIEVE": OnRetrieve(cDefined_Code); break;
                case "DEFAULT": OnDefault(); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                // Any other action name is passed on to OnUserDef along with its defined code.
                default: OnUserDef(oEvent[0], cDefined_Code); break;
            }
        }

        public abstract void OnInit(HttpContext objHttpContext);
        public abstract void OnRetrieve(string cDefined_Code);
        public abstract void OnDefault();
        public abstract void OnAddNew();
        public abstract void OnUpdate();
        public abstract void OnDelete();
        public abstract void OnUserDef(string cAction_Code, string cDefined_Code);
        public abstract void Render(HtmlTextWriter objTextWriter);
    }

    /// <summary>
    /// The status fields of a request; only these are read, never the form's inputs.
    /// </summary>
    public class XStatus : VContexts
    {
        /// <summary>
        /// Window writes these back as empty hidden fields, so an event is posted only by the
        /// submit that sets it.
        /// </summary>
        public static readonly string[] EventKeys = { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts" };

        /// <summary>
        /// Each value is taken from the request through ZZGeneral.XRequest under the same name.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string k in EventKeys.Concat(new[] { "ZZLiveBlock", "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack", "ZZXUID_CODE", "ZZUSQL_CODE" }))
                this[k] = ZZGeneral.XRequest(objHttpContext, k);
        }
    }

    /// <summary>
    /// Values kept per screen from one request to the next, and the screen's tabs.
    /// </summary>
    public class WebPanels : Spliter
    {
        public List<VContexts> Tabs { get; set; } = new List<VContexts>();

        public WebPanels() : base("")
        {
        }

        public WebPanels(string text) : base(text)
        {
            Split();
        }

        /// <summary>
        /// The key joins the two parts with a dot: this["P1","PAGE"] reads "P1.PAGE".
        /// </summary>
        public string this[string uid, string key]
        {
            get { return this[uid + "." + key]; }
            set { this[uid + "." + key] = value; }
        }

        /// <summary>
        /// getVContexts reads the value back by splitting it with Spliter, so the two only
        /// round-trip if VContexts.ToString writes what Split reads.
        /// </summary>
        public void setValue(string uid, string key, VContexts objValue)
        {
            this[uid, key] = objValue.ToString();
        }

        public VContexts getVContexts(string uid, string key)
        {
            Spliter objValue = new Spliter(this[uid, key]);
            objValue.Split();
            return objValue;
        }
    }

    public class dbTab : BLogic
    {
        public WebPanels Panels { get; set; } = new WebPanels();

        public void Create()
        {
            // ZZWebPanels is the hidden field in which Window writes the panels, so the values
            // come back on each post.
            Panels = new WebPanels(ZZGeneral.XRequest("ZZWebPanels"));
            // The tabs are ordered by ORDINAL; Window renders one button per tab.
            Panels.Tabs = Rows("SELECT PANEL_UID_CODE FROM ZZTAB WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    public class WebBTNS : List<VContexts>
    {
    }

    /// <summary>
    /// The ZZBTNS rows of each ';'-separated BTNS_CODE in class BTN_CLASS_CODE whose DATA_STATUS
    /// is blank or DATA_STATUS_CODE.
    /// </summary>
    public class ZZBTNS : BLogic
    {
        public string BTNS_CODE { get; set; } = "";
        public string BTN_CLASS_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public WebBTNS BTNS { get; set; } = new WebBTNS();

        /// <summary>
        /// Runs one query per code and appends the rows in the order of the codes, each code's rows
        /// ordered by ORDINAL. For "A;B" the rows of A come before those of B. Empty codes from
        /// ";;" are skipped, and a blank DATA_STATUS matches every status.
        /// </summary>
        public void Process()
        {
            BTNS = new WebBTNS();
            foreach (string c in BTNS_CODE.Split(';').Where(c => c != ""))
                BTNS.AddRange(Rows("SELECT * FROM ZZBTNS WHERE BTNS_CODE = @p0 AND BTN_CLASS_CODE = @p1 ORDER BY ORDINAL", c, BTN_CLASS_CODE)
                    .Where(r => r["DATA_STATUS"] == "" || r["DATA_STATUS"] == DATA_STATUS_CODE));
        }
    }

    public class dbToolbar : ZZBTNS
    {
        public dbToolbar()
        {
            // A toolbar reads only buttons of class BASIC.
            BTN_CLASS_CODE = "BASIC";
        }

        public WebBTNS XWebBTNS
        {
            get { return BTNS; }
        }
    }

    public class WebBrowser
    {
        /// <summary>
        /// The ZZUSQL code whose values fill a text box's datalist.
        /// </summary>
        public string UGET_CODE { get; set; } = "";
        public string Data_Viewer { get; set; } = "";
        /// <summary>
        /// The TABLE.COLUMN field whose values are listed; "" lists all fields.
        /// </summary>
        public string ACTIVE_FIELD { get; set; } = "";
    }

    /// <summary>
    /// A control of the page: editable when the view status is in STATUS_CODE, a hidden field
    /// when STATUS_CODE is HIDDEN, otherwise read-only but posted.
    /// </summary>
    public class AComponent : BLogic
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string Caption { get; set; } = "";
        public string Title { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string OnBlurEvents { get; set; } = "";
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public int COLSPAN { get; set; }
        public int ROWSPAN { get; set; }
        public int Index { get; set; }
        public bool Compulsory { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }

        /// <summary>
        /// Every caption, text and value written into markup passes through this HTML encoding.
        /// </summary>
        public static string H(string text)
        {
            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>
        /// The script is HTML-encoded into the attribute; the browser decodes it before running it,
        /// so quotes in the script survive.
        /// </summary>
        public static void Button(TextWriter w, string caption, string script)
        {
            w.Write("<button type=\"button\" onclick=\"{0}\">{1}</button> ", H(script), H(caption));
        }

        /// <summary>
        /// Commas around both sides match whole codes only. With STATUS_CODE "ADD,EDIT", "EDIT" is
        /// editable but "ED" is not.
        /// </summary>
        public bool Editable(string viewStatus)
        {
            return ("," + STATUS_CODE + ",").Contains("," + viewStatus + ",");
        }

        public virtual void Render(TextWriter w, string viewStatus)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                w.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", Name, H(Text));
                return;
            }
            // A readonly input still posts its value, so Window.OnInit reads it back on the next
            // request. ListOf adds the list attribute for subclasses.
            w.Write("<input class=\"xf\" type=\"text\" name=\"{0}\" id=\"{0}\" value=\"{1}\" title=\"{2}\"{3}{4} onblur=\"{5}\"{6}>", Name, H(Text), H(Title),
                Length > 0 ? " maxlength=\"" + Length + "\"" : "", Editable(viewStatus) ? "" : " readonly", H(OnBlurEvents), ListOf());
        }

        protected virtual string ListOf()
        {
            return "";
        }

        /// <summary>
        /// An unknown code yields a ZZQLite over "", which has no select-list mappings.
        /// </summary>
        protected ZZQLite Query(string usqlCode)
        {
            ZZSQLStatement objStatement = new ZZSQLStatement();
            objStatement.Trans = Trans;
            objStatement.Process(usqlCode);
            return objStatement.oZZQLite;
        }

        /// <summary>
        /// Make has to run here, right before Open, so its filter values land in Trans.Parameters
        /// just before Read binds and clears them.
        /// </summary>
        protected QueryRows Open(ZZQLite objQuery)
        {
            objQuery.Make();
            QueryRows objRows = new QueryRows(Trans);
            objRows.CommandText = objQuery.SQLStatement;
            objRows.Open();
            return objRows;
        }

        /// <summary>
        /// A datalist of the values of a query's field written TABLE.COLUMN, or of all its
        /// fields when field is "".
        /// </summary>
        protected void DataList(TextWriter w, string usqlCode, string field)
        {
            ZZQLite objQuery = Query(usqlCode);
            HashSet<string> oValues = new HashSet<string>();
            // The value at position i is paired with the i-th select-list mapping, so the query's
            // result columns must follow its select list. The HashSet drops repeated values.
            for (QueryRows r = Open(objQuery); !r.EOF; r.MoveNext())
                for (int i = 0; i < objQuery.AttributeMappings.Count; i++)
                    if (field == "" || objQuery.AttributeMappings[i].TableName + "." + objQuery.AttributeMappings[i].ColumnName == field)
                        oValues.Add(Convert.ToString(r[i]));
            // The id is Name + "_list", matching the list attribute written by WebTextBox and
            // WebLookup.
            w.Write("<datalist id=\"{0}_list\">{1}</datalist>", Name, string.Concat(oValues.Select(v => "<option value=\"" + H(v) + "\">")));
        }
    }

    /// <summary>
    /// A text box; its Browser lists the values of the Browser's query as the box's datalist.
    /// </summary>
    public class WebTextBox : AComponent
    {
        public string UGET_CODE { get; set; } = "";
        public WebBrowser Browser { get; set; }

        protected override string ListOf()
        {
            return Browser == null ? "" : " list=\"" + Name + "_list\"";
        }

        /// <summary>
        /// A hidden box gets no datalist.
        /// </summary>
        public override void Render(TextWriter w, string viewStatus)
        {
            base.Render(w, viewStatus);
            if (Browser != null && STATUS_CODE != "HIDDEN") DataList(w, Browser.UGET_CODE, Browser.ACTIVE_FIELD);
        }
    }

    public class WebDateBox : WebTextBox
    {
    }

    public class WebFloatBox : WebTextBox
    {
    }

    public class WebHideBox : WebTextBox
    {
    }

    public class WebCheckBox : AComponent
    {
        public override void Render(TextWriter w, string viewStatus)
        {
            // Checkboxes ignore readonly in HTML, so onclick returning false keeps a read-only box
            // from changing. The box posts "Y" only when checked.
            w.Write("<input class=\"xf\" type=\"checkbox\" name=\"{0}\" id=\"{0}\" value=\"Y\"{1}{2}>", Name,
                Text == "Y" ? " checked" : "", Editable(viewStatus) ? "" : " onclick=\"return false\"");
        }
    }

    /// <summary>
    /// Text only.
    /// </summary>
    public class WebCaption : AComponent
    {
        public override void Render(TextWriter w, string viewStatus)
        {
            // Only the text is written, with no input, so nothing is posted back.
            w.Write("<span id=\"{0}\">{1}</span>", Name, H(Text));
        }
    }

    /// <summary>
    /// A select, or when STATUS_CODE is HIDDEN a hidden field carrying the chosen or else the
    /// first option.
    /// </summary>
    public class WebOption : AComponent
    {
        private List<KeyValuePair<string, string>> _Options = new List<KeyValuePair<string, string>>();

        public void Add(string value, string caption)
        {
            _Options.Add(new KeyValuePair<string, string>(value, caption));
        }

        public override void Render(TextWriter w, string viewStatus)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                // With no Text, the first added option's value is carried.
                w.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", Name, H(Text != "" ? Text : _Options.Select(o => o.Key).FirstOrDefault()));
                return;
            }
            // Options appear in the order added; the one whose value equals Text is selected.
            w.Write("<select name=\"{0}\">{1}</select>", Name,
                string.Concat(_Options.Select(o => "<option value=\"" + H(o.Key) + "\"" + (o.Key == Text ? " selected" : "") + ">" + H(o.Value) + "</option>")));
        }
    }

    /// <summary>
    /// The quick search box with its WebOption; its UGET_CODE query feeds the suggestions.
    /// </summary>
    public class WebLookup : AComponent
    {
        public string UGET_CODE { get; set; } = "";
        public WebOption XWebOption { get; set; } = new WebOption();

        public WebLookup()
        {
            // Window.OnInit reads the quick-search text from the request field with this name.
            Name = "Txt_Quick";
        }

        public override void Render(TextWriter w, string viewStatus)
        {
            XWebOption.Render(w, viewStatus);
            w.Write("<input type=\"text\" name=\"{0}\" value=\"{1}\" list=\"{0}_list\"> ", Name, H(Text));
            // Passing "" lists the values of every field of the UGET_CODE query.
            DataList(w, UGET_CODE, "");
        }
    }

    /// <summary>
    /// The grid of USQL_CODE with the AddXWhereClause filters, PageSize rows a page; the row whose
    /// key is Pointer_Value is marked, and a click on a row posts RETRIEVE:PICKUP with its key.
    /// </summary>
    public class WebCellsPanel : AComponent
    {
        /// <summary>
        /// Filters are kept until Process, because the query is only built there.
        /// </summary>
        private List<string[]> _Filters = new List<string[]>();
        private ZZCaptions _Captions = new ZZCaptions();

        public string ZZMUKI_EDITION { get; set; } = "";
        public string USQL_CODE { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string Pointer_Value { get; set; } = "";
        public bool IsRender { get; set; }
        public bool WxfLook_Up { get; set; }
        /// <summary>
        /// Must be above 0, since Render divides by it.
        /// </summary>
        public int PageSize { get; set; } = 15;
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public Wxf Wxf { get; set; } = new Wxf();

        public void OnInit(HttpContext objHttpContext)
        {
            // The page number comes from the hidden Name_PAGE field that Render writes.
            VIEW_STATUS["PAGE"] = ZZGeneral.XRequest(objHttpContext, Name + "_PAGE");
        }

        public void AddXWhereClause(string kind, string columns, string text)
        {
            _Filters.Add(new[] { kind, columns, text });
        }

        /// <summary>
        /// Filters are added before Open runs Make, so their values are bound with this query.
        /// ZZCOLUMN checks each column against the table's primary key, which StreamContext caches
        /// per table.
        /// </summary>
        public void Process()
        {
            ZZQLite objQuery = Query(USQL_CODE);
            foreach (string[] f in _Filters) objQuery.AddXWhereClause(f[0], f[1], f[2]);
            QueryRows objRows = Open(objQuery);
            ZZCOLUMN objColumn = new ZZCOLUMN();
            objColumn.Trans = Trans;
            Wxf.XDeclareStart();
            objQuery.AttributeMappings.ForEach(Wxf.XDeclare);
            Wxf.XDeclareFinal();
            for (; !objRows.EOF; objRows.MoveNext())
            {
                Wxf.AddNew();
                for (int i = 0; i < objQuery.AttributeMappings.Count; i++)
                {
                    AttributeMapping m = objQuery.AttributeMappings[i];
                    Wxf[m.Name] = objRows[i];
                    objColumn.getDefault(m.TableName, m.ColumnName);
                    // Each key column adds ColumnName=value, encoded by ZZGeneral.Base64Encoder,
                    // joined by '|'. Keys A=1 and B=x give the encoded "A=1", a '|', then the
                    // encoded "B=x".
                    if (objColumn.PK_COLUMN_BIT) Wxf.PK_DATA += (Wxf.PK_DATA == "" ? "" : "|") + ZZGeneral.Base64Encoder(m.ColumnName + "=" + objRows[i]);
                }
                Wxf.Update();
            }
            _Captions.Trans = Trans;
            _Captions.LoadCaption();
        }

        public override void Render(TextWriter w, string viewStatus)
        {
            // Pages round up and are never fewer than one. With 31 rows and PageSize 15,
            // (31+14)/15 gives 3 pages. A requested page of 5 becomes 3, and one below 1 becomes
            // 1.
            int iPages = Math.Max(1, (Wxf.Rows.Count + PageSize - 1) / PageSize);
            int iPage = Math.Min(Math.Max(1, VIEW_STATUS.getInteger("PAGE")), iPages);
            w.Write("<input type=\"hidden\" name=\"{0}_PAGE\" value=\"{1}\"><table class=\"grid\"><tr>", Name, iPage);
            foreach (AttributeMapping m in Wxf.Columns) w.Write("<th>{0}</th>", H(_Captions.Caption(UID_CODE, "lbl_" + m.ColumnName)));
            w.Write("</tr>");
            // Clicking a row posts RETRIEVE:PICKUP with status VIEW and the row's PK_DATA as
            // ZZEventOpts.
            foreach (Dictionary<string, object> r in Wxf.Rows.Skip((iPage - 1) * PageSize).Take(PageSize))
                w.Write("<tr{0} onclick=\"XEvent('RETRIEVE:PICKUP','VIEW','{1}')\">{2}</tr>", (string)r["PK_DATA"] == Pointer_Value ? " class=\"mark\"" : "",
                    r["PK_DATA"], string.Concat(Wxf.Columns.Select(m => "<td>" + H(Convert.ToString(r[m.Name])) + "</td>")));
            w.Write("</table>");
            // Each button sets Name_PAGE and posts an empty event, which BaseAction.Process
            // handles as a retrieve.
            for (int p = 1; p <= iPages; p++)
                Button(w, p == iPage ? "[" + p + "]" : p.ToString(), "document.forms[0]." + Name + "_PAGE.value=" + p + ";XEvent('','','')");
        }
    }

    /// <summary>
    /// The screen's form components; AuthObject adds the captions shown after them.
    /// </summary>
    public class XForm : BLogic
    {
        public List<AComponent> Objects { get; set; } = new List<AComponent>();
        public List<AComponent> AuthObjects { get; set; } = new List<AComponent>();

        public void AddObject(AComponent objComponent)
        {
            Objects.Add(objComponent);
        }

        public void AuthObject(AComponent objComponent)
        {
            AuthObjects.Add(objComponent);
        }

        public void AddXDepend(List<string> depends)
        {
            // Components whose Name is in depends are marked compulsory; Window then shows a star
            // after their caption.
            foreach (AComponent c in Objects.Where(c => depends.Contains(c.Name))) c.Compulsory = true;
        }
    }

    /// <summary>
    /// Writes one HTML page: a POST form with the status fields, the panel tabs, the toolbar, the
    /// lookup, the form, the messages and the grid.
    /// </summary>
    public class Window : BLogic
    {
        /// <summary>
        /// XEvent puts the action, status and options into the hidden event fields and submits the
        /// form. For DEFAULT it first clears every .xf input in the browser. RefreshData posts
        /// "action:value" with the current view status, but only when field x is not read-only.
        /// </summary>
        private const string Script = "function XEvent(a,s,o){var f=document.forms[0];"
            + "if(a=='DEFAULT')f.querySelectorAll('.xf').forEach(function(e){if(e.type=='checkbox')e.checked=false;else e.value=''});"
            + "f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit()}"
            + "function RefreshData(d,a,x){var f=document.forms[0];if(!f[x].readOnly)XEvent(a+':'+d,f.ZZVIEW_STATUS_CODE.value,'')}";

        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private XForm _Form = new XForm();
        private WebCellsPanel _Grid;
        private WebBTNS _Buttons = new WebBTNS();

        public string LOGON_LANG { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string Template { get; set; } = "";
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        /// <summary>
        /// Each Add call replaces what an earlier call set.
        /// </summary>
        public void AddPanels(WebPanels objPanels) { _Panels = objPanels; }
        public void AddLookUp(WebLookup objLookup) { _Lookup = objLookup; }
        public void AddWebForm(XForm objForm) { _Form = objForm; }
        public void AddWxfPanel(WebCellsPanel objGrid) { _Grid = objGrid; }
        public void AddToolBar(WebBTNS objButtons) { _Buttons = objButtons; }

        /// <summary>
        /// Fills the Text of the form's components, the lookup and its option from the request.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            // Components must be added before this runs. The lookup and its option read their Text
            // only when a lookup was added.
            foreach (AComponent c in _Lookup == null ? _Form.Objects : _Form.Objects.Concat(new AComponent[] { _Lookup, _Lookup.XWebOption }))
                c.Text = ZZGeneral.XRequest(objHttpContext, c.Name);
        }

        public void Render(HtmlTextWriter w)
        {
            // A blank view status renders as VIEW.
            string vs = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE;
            ZZCaptions objCaptions = new ZZCaptions();
            objCaptions.Trans = Trans;
            objCaptions.LoadCaption();
            Func<string, string> Caption = label => objCaptions.Caption(UID_CODE, label);

            // The form posts back to the screen's own UID_CODE.aspx page. Braces are doubled
            // because the text is a format string.
            w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{0}</title><style>.mark{{background:#fe9}}.msg{{color:#c00}}"
                + ".grid td,.grid th{{border:1px solid #ccc;padding:2px 6px}}</style><script>{1}</script></head><body><form method=\"post\" action=\"{2}.aspx\">",
                AComponent.H(Caption("lbl_" + UID_CODE)), Script, UID_CODE);
            // Event fields are emptied, IsPostBack is always sent as "1", and the other status
            // values are echoed as received.
            foreach (KeyValuePair<string, string> s in WindowsStatus)
                w.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", s.Key,
                    AComponent.H(XStatus.EventKeys.Contains(s.Key) ? "" : s.Key == "IsPostBack" ? "1" : s.Value));
            w.Write("<input type=\"hidden\" name=\"ZZWebPanels\" value=\"{0}\"><div>", _Panels);
            // The current screen's tab posts RETRIEVE:ACTIVETAB. Other tabs navigate to their
            // page, carrying ZZLiveBlock in the query string.
            foreach (VContexts t in _Panels.Tabs)
                AComponent.Button(w, Caption("lbl_" + t["PANEL_UID_CODE"]), t["PANEL_UID_CODE"] == UID_CODE ? "XEvent('RETRIEVE:ACTIVETAB','','')"
                    : "location='" + t["PANEL_UID_CODE"] + ".aspx?ZZLiveBlock=" + HttpUtility.UrlEncode(ZZLiveBlock) + "'");
            w.Write("</div><div>");
            // A button shows only when the view status is one of the comma-separated codes in its
            // VIEW_STATUS, matched whole as in Editable.
            foreach (VContexts b in _Buttons.Where(b => ("," + b["VIEW_STATUS"] + ",").Contains("," + vs + ",")))
                AComponent.Button(w, Caption("lbl_" + b["BTN_CODE"]), "XEvent('" + b["EVENT_ARGS"] + "','" + b["EVENT_STATUS"] + "','')");
            w.Write("</div><div>");
            if (_Lookup != null)
            {
                _Lookup.Trans = Trans;
                _Lookup.Render(w, vs);
                AComponent.Button(w, Caption("lbl_Lookup"), "XEvent('RETRIEVE:LOOKUP','VIEW','')");
            }
            w.Write("</div>");
            // Name and Logistic are looked up as "lbl_" captions; Refx is shown as it is.
            foreach (LogisticException e in Exceptions)
                w.Write("<div class=\"msg\">{0}</div>", AComponent.H(Caption("lbl_" + e.Name) + ": " + Caption("lbl_" + e.Logistic) + " " + e.Refx));
            w.Write("<table>");
            bool bRow = false;
            // Components are ordered by Index and followed by the AuthObjects; hidden ones are
            // left out of the table. Each component fills two cells, its caption and its control.
            // A new row starts at the first component or when NEW_LINE is set.
            foreach (AComponent c in _Form.Objects.OrderBy(c => c.Index).Concat(_Form.AuthObjects).Where(c => c.STATUS_CODE != "HIDDEN"))
            {
                c.Trans = Trans;
                if (c.NEW_LINE || !bRow) w.Write(bRow ? "</tr><tr>" : "<tr>");
                bRow = true;
                w.Write("<td>{0}{1}</td><td>", AComponent.H(c.Caption), c.Compulsory ? " *" : "");
                c.Render(w, vs);
                w.Write("</td>");
            }
            w.Write(bRow ? "</tr></table>" : "</table>");
            // Hidden components from Objects are written after the table, still inside the form,
            // so their values post back.
            foreach (AComponent c in _Form.Objects.Where(c => c.STATUS_CODE == "HIDDEN")) c.Render(w, vs);
            // The grid is written inside the form, so its hidden page field and page buttons post
            // with it.
            if (_Grid != null) _Grid.Render(w, vs);
            w.Write("</form></body></html>");
        }
    }
}
