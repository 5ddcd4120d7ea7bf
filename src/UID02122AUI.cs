/*
 * Handles the sales panel's events by moving a UID02122AE entity between the view object
 * _UID02122AV and the model object _UID02122AM. OnInit first copies the database name, event
 * arguments and view status from the view into the base class. Process then opens a writeable
 * StreamContext and hands it to the model before calling base.Process, and it closes the context
 * in all cases. Each data handler calls one model method and commits only when the returned entity
 * has no exceptions. Only an accepted result replaces the view's entity and copies the event
 * status and stage into the view. The exception list is handed to the view whatever the outcome.
 */
using System;
using System.Web;
using System.Web.UI;


using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
    public class UID02122AUI : BaseAction
    {
        #region "CONST"

        /// <summary>
        /// Tag passed as the first argument to every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME  = "UID02122AC";
		private const string IXLELIN_EDITION = "MIN";
		
		#endregion

        #region "DECLAR"

        /// <summary>
        /// Shared by OnRetrieve and OnUserDef. Each of them sets UDEF_CODE before calling the
        /// model, and the LOOKUP branch also fills Data.
        /// </summary>
        private XEventArgs _XEventArgs   = new XEventArgs();
        private UID02122AM _UID02122AM = new UID02122AM();
        private UID02122AV _UID02122AV = new UID02122AV();

        #endregion

        #region "Constructor"
        public UID02122AUI()
        {
        }

        #endregion

        #region "Event" 

		 #region "Declare"

        private WebLookup   objWebLookup        = new WebLookup();
        private WebOption   objWebOption        = new WebOption();
        private WebCellsPanel oWebWxfPanel      = new WebCellsPanel();
        private ZZCaptions _Captions            = new ZZCaptions();

		 #endregion


		#region "OnRetrieve"

        /// <summary>
        /// cDefined_Code decides how the key entity is prepared before Retrieves. LOOKUP fills
        /// lookup arguments, PICKUP and ACTIVETAB set SALES_CODE, and any other code passes the
        /// view's entity unchanged. OnDelete uses that last path with "NEXT".
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            UID02122AE objUID02122AE = _UID02122AV.Entity;
            
            //Lookup
            if (cDefined_Code == "LOOKUP")
            {
                // ZZWebOption picks the lookup column. An empty value means SALES_CODE, the marker
                // ZZLOOKUP_ANY_COLUMN means a fixed list of columns, and any other value is used
                // as the column name itself.
                if (_UID02122AV.ZZWebOption != "")
                {
                    if (_UID02122AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02122AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02122AV.ZZWebOption;

                        // Saving the lookup text and column under "UID02122A" lets the ACTIVETAB
                        // branch restore them later.
                        _UID02122AV.ZZPanels["UID02122A", "lookup"] = _UID02122AV.ZZLookup;
                        _UID02122AV.ZZPanels["UID02122A", "column"] = _UID02122AV.ZZWebOption;
                    }
                    else
                    {
                        // The list begins with a separator, giving
                        // ";SALESTM.SALES_CODE;SALESTM.SALES_NAME01;...;SALESTM.SALES_GROUP". It
                        // covers six of the entity's seven mapped columns and leaves out the
                        // DateTime column JOIN_DATE.
                        string zColumnList = "";
                        zColumnList = zColumnList + ";SALESTM.SALES_CODE";
                        zColumnList = zColumnList + ";SALESTM.SALES_NAME01";
                        zColumnList = zColumnList + ";SALESTM.DIRECT_LINE";
                        zColumnList = zColumnList + ";SALESTM.MAIL_ADDR";
                        zColumnList = zColumnList + ";SALESTM.SALES_TERM";
                        zColumnList = zColumnList + ";SALESTM.SALES_GROUP";

                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02122AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = zColumnList;

                        _UID02122AV.ZZPanels["UID02122A", "lookup"] = _UID02122AV.ZZLookup;
                        // The panel stores the marker rather than the built list, so a restored
                        // option leads back into this branch, which rebuilds the list.
                        _UID02122AV.ZZPanels["UID02122A", "column"] = @"ZZLOOKUP_ANY_COLUMN";

                    }
                }
                else
                {
                    // The column defaults to SALES_CODE, but the panel stores the empty option.
                    // After ACTIVETAB restores it, the next LOOKUP lands here again.
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02122AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "SALES_CODE";
                    _UID02122AV.ZZPanels["UID02122A", "lookup"] = _UID02122AV.ZZLookup;
                    _UID02122AV.ZZPanels["UID02122A", "column"] =  _UID02122AV.ZZWebOption;
                }
            }
            //Pickup
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts is parsed with '|' as Separator and '=' as Separatorb, with Base64
                // decoding switched on. Only the value under the SALES_CODE key is used as the key
                // to retrieve.
                Spliter zEventOpts = new Spliter(_UID02122AV.ZZEventOpts);
                zEventOpts.Separator = '|';
                zEventOpts.Separatorb = '=';
                zEventOpts.DecodeBase64 = true;
                zEventOpts.Split();
                objUID02122AE.SALES_CODE = zEventOpts["SALES_CODE"];
            }
            else if (cDefined_Code  == "ACTIVETAB")
            {
                // Restores the lookup text, column and stage saved under "UID02122A", and takes
                // the key from the "XSALES_CODE" entry.
                _UID02122AV.ZZLookup = _UID02122AV.ZZPanels["UID02122A", "lookup"];
                _UID02122AV.ZZWebOption = _UID02122AV.ZZPanels["UID02122A", "column"];
                _UID02122AV.ZZEventStage = _UID02122AV.ZZPanels["UID02122A", "stage"];
                oWebWxfPanel.VIEW_STATUS = _UID02122AV.ZZPanels.getVContexts("UID02122A", "view_status");

                objUID02122AE.SALES_CODE = _UID02122AV.ZZPanels["UID02122A", "XSALES_CODE"];
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");

            // The model receives _XEventArgs and the key entity and returns an entity carrying a
            // status and an Exceptions list. The trace lines that follow only log these values.
            UID02122AE objUID02122AEnt = _UID02122AM.Retrieves(_XEventArgs, objUID02122AE);
                        
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objUID02122AEnt.DATA_STATUS_CODE);

            foreach (LogisticException z in objUID02122AEnt.Exceptions)
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + z.Name + " - " + z.Logistic + " - " + z.Refx);

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objUID02122AEnt.Exceptions.Count);

            ZZTrace.Debug(ZFILE_NAME, objUID02122AEnt.SALES_CODE);

            // In both branches only a "Verified" result replaces the view's entity. Any other
            // status, including the default "Unproven", leaves the current entity on screen.
            if (cDefined_Code  == "LOOKUP")
            {
                if (objUID02122AEnt.DATA_STATUS_CODE == "Verified")
                {
                    _UID02122AV.Entity = objUID02122AEnt;
                    _UID02122AV.ZZVIEW_STATUS_CODE = _UID02122AV.ZZEventStatus;
                    _UID02122AV.ZZVIEW_STAGEU_CODE = _UID02122AV.ZZEventStage;
                }

            }
            else
            {
                if (objUID02122AEnt.DATA_STATUS_CODE == "Verified")
                {
                    _UID02122AV.Entity = objUID02122AEnt;
                    _UID02122AV.ZZVIEW_STATUS_CODE = _UID02122AV.ZZEventStatus;
                    _UID02122AV.ZZVIEW_STAGEU_CODE = _UID02122AV.ZZEventStage;
                }
            }
            // Assigned after the status check, so the view still gets the exceptions from a
            // retrieve that was not verified.
            _UID02122AV.Exceptions = objUID02122AEnt.Exceptions;

        }

		#endregion
		
        #region "OnDefault"
		//OnDefault
        public override void OnDefault()
        {

            // On success the commit comes first and the view update second. When exceptions are
            // present there is neither a commit nor an entity swap, and Process's finally block
            // closes the context.
            UID02122AE objUID02122AEnt = _UID02122AM.Default(_UID02122AV.Entity);

            if (objUID02122AEnt.Exceptions.Count == 0)
            {
                base.Trans.Commit();

                _UID02122AV.Entity = objUID02122AEnt;
                _UID02122AV.ZZVIEW_STATUS_CODE = _UID02122AV.ZZEventStatus;
                _UID02122AV.ZZVIEW_STAGEU_CODE = _UID02122AV.ZZEventStage;

            }
            _UID02122AV.Exceptions = objUID02122AEnt.Exceptions;

        }
		#endregion

        #region "OnUpdate"
        //OnUpdate
        public override void OnUpdate()
        {

            // Same pattern as OnDefault: the commit and the view update happen only when Update
            // returns no exceptions.
            UID02122AE objUID02122AEnt = _UID02122AM.Update(_UID02122AV.Entity);
            
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objUID02122AEnt.DATA_STATUS_CODE);

            foreach (LogisticException z in objUID02122AEnt.Exceptions)
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + z.Name + " - " + z.Logistic + " - " + z.Refx);

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objUID02122AEnt.Exceptions.Count);
            
            if (objUID02122AEnt.Exceptions.Count == 0)
            {
                base.Trans.Commit();

                _UID02122AV.Entity = objUID02122AEnt;
                _UID02122AV.ZZVIEW_STATUS_CODE = _UID02122AV.ZZEventStatus;
                _UID02122AV.ZZVIEW_STAGEU_CODE = _UID02122AV.ZZEventStage;

            }



            _UID02122AV.Exceptions = objUID02122AEnt.Exceptions;

        }

		#endregion


        #region "OnAddNew"
		//OnAddNew
        public override void OnAddNew()
        {

            // AddNew follows the same rule: with any exception there is no commit and the view
            // keeps the entity it already had.
            UID02122AE objUID02122AEnt = _UID02122AM.AddNew(_UID02122AV.Entity);
            
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objUID02122AEnt.DATA_STATUS_CODE);

            foreach (LogisticException z in objUID02122AEnt.Exceptions)
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + z.Name + " - " + z.Logistic + " - " + z.Refx);

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objUID02122AEnt.Exceptions.Count);
            
            
            if (objUID02122AEnt.Exceptions.Count == 0)
            {
                base.Trans.Commit();

                _UID02122AV.Entity = objUID02122AEnt;
                _UID02122AV.ZZVIEW_STATUS_CODE = _UID02122AV.ZZEventStatus;
                _UID02122AV.ZZVIEW_STAGEU_CODE = _UID02122AV.ZZEventStage;

            }
            _UID02122AV.Exceptions = objUID02122AEnt.Exceptions;

        }
		#endregion

        #region "OnDelete"
        //OnDelete
        public override void OnDelete() {
        
            // After a successful delete and commit, OnRetrieve("NEXT") sends the view's current
            // entity to Retrieves unchanged, because "NEXT" matches none of its branches. The
            // status and stage are copied again afterwards, so they come from the event regardless
            // of OnRetrieve's outcome.
            UID02122AE objUID02122AEnt = _UID02122AM.Delete(_UID02122AV.Entity);
            if (objUID02122AEnt.Exceptions.Count == 0)
            {
                base.Trans.Commit();
                OnRetrieve("NEXT");
                
                _UID02122AV.ZZVIEW_STATUS_CODE = _UID02122AV.ZZEventStatus;
                _UID02122AV.ZZVIEW_STAGEU_CODE = _UID02122AV.ZZEventStage;


            }
            _UID02122AV.Exceptions = objUID02122AEnt.Exceptions;
            
        }

		#endregion
        	
		#region "OnUserDef"
		//OnUserDef
        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            // Fills the shared arguments with the defined code, the action, the view's current
            // status and the sender "UID02122A" before UserDefine reads them.
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02122AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02122A";

            UID02122AE objUID02122AEnt = _UID02122AM.UserDefine(_XEventArgs, _UID02122AV.Entity);

            if (objUID02122AEnt.Exceptions.Count == 0)
            {
                _UID02122AV.Entity = objUID02122AEnt;
                _UID02122AV.ZZVIEW_STATUS_CODE = _UID02122AV.ZZEventStatus;
                _UID02122AV.ZZVIEW_STAGEU_CODE = _UID02122AV.ZZEventStage;

                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }

            _UID02122AV.Exceptions = objUID02122AEnt.Exceptions;

        }

		#endregion
	
		#region "Process"
		
        public override void Process()
        {
            try
            {
                // The context is created from base.DbName, which OnInit sets. Handlers call
                // base.Trans.Commit, so the context has to exist before any of them run.
                base.Trans = new StreamContext(base.DbName);
                base.Trans.Writeable = true;
                
                // The model gets the same context, so its database work falls under the Commit and
                // RollBack calls made here. The live block and the context are assigned before
                // Initialize is called.
                _UID02122AM.Trans = base.Trans;
                _UID02122AM.ZZLiveBlock = _UID02122AV.ZZLiveBlock;  
                _UID02122AM.Initialize();
                
                base.Process();

                ZZTrace.Debug(ZFILE_NAME, "Process");
                
            }
            catch (LogisticException le)
            {
                // A LogisticException is added to the view's list so the view receives it. Other
                // exceptions are only traced.
                _UID02122AV.Exceptions.Add(le);
                ZZTrace.Error(ZFILE_NAME, le);

                // The nested try keeps a failing rollback from escaping; that failure is only
                // traced.
                try
                {
                    base.Trans.RollBack();
                }
                catch (Exception ex)
                {
                    ZZTrace.Error(ZFILE_NAME, ex);
                }
            }
            catch (Exception ex)
            {
                ZZTrace.Error(ZFILE_NAME, ex);

                try
                {
                    base.Trans.RollBack();
                }
                catch (Exception)
                {
                    // System Error
                }
            }
            finally
            {
                // Runs on success and failure alike. The null check skips Close when no context
                // was assigned.
                if (base.Trans != null) base.Trans.Close();

                ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
            
        }
		
		#endregion
		
		#region "OnInit"
		
        public override void OnInit(HttpContext objHttpContext)
		{

            // Must run first, because the lines after it copy values out of the view.
            _UID02122AV.OnInit(objHttpContext);
			
			base.DbName                	= _UID02122AV.DbName;
			base.ZZEventArgs           	= _UID02122AV.ZZEventArgs;
			base.ZZVIEW_STATUS_CODE    	= _UID02122AV.ZZVIEW_STATUS_CODE;
            _UID02122AM.ZZLOGON_ID = _UID02122AV.ZZLOGON_ID;
			//view
			_UID02122AV.setValue();
			
        }
		
		#endregion
		
		#region "Render"
		
        public override void Render(HtmlTextWriter objTextWriter)
		{
            //view
            _UID02122AV.getValue();
			_UID02122AV.Render(objTextWriter);
        }
		
		#endregion
		
		#endregion
    }
}
