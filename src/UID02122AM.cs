/*
 * Maintains rows of the SALESTM table, keyed by SALES_CODE, for the screen coded UID02122A. It
 * offers input checks, defaults, a paged grid search, single-record navigation, add, update and
 * delete. Initialize must run first, because it copies Trans, ZZLiveBlock and ZZLOGON_ID into each
 * helper and loads the SALESTM access rights. Each public operation first checks a screen right
 * through _DocsPermission. Failures are not thrown: they are appended to the entity's Exceptions
 * list as LogisticException entries, and the same entity is handed back.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
	public class UID02122AM : BLogic
	{
		/// <summary>
		/// Used only as the source tag passed to ZZTrace.Debug calls in Retrieves.
		/// </summary>
		private const String ZFILE_NAME = "UID02122AM";
		private const String IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Shared query scratch state: Verify, Update and Delete rebuild objRetrieveEntity and
		/// objCondition on each call, and Retrieves rebuilds objCondition, so nothing is carried
		/// from one call to the next.
		/// </summary>
		private CriteriaRetrieve objRetrieveEntity;
		private List<EntityObject> objEntityContainer;
		private Condition objCondition;
		/// <summary>
		/// UID_CODE is set in the constructor, so every getDefault lookup made in Default is made
		/// under this screen's code.
		/// </summary>
		private ZZDefault objDefault = new ZZDefault();
		/// <summary>
		/// TABLE_NAME selects whose row-level rules AccessCondition, UpdateCondition and
		/// DeleteCondition apply; it is SALESTM except briefly inside Verify.
		/// </summary>
		private ZZDataPermission _DataPermission = new ZZDataPermission();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		private ZZSetting _Setting = new ZZSetting();
		private XConvert _Convert = new XConvert();

		public UID02122AM()
		{
			objDefault.UID_CODE = "UID02122A";
		}

		/// <summary>
		/// Call after the inherited Trans, ZZLiveBlock and ZZLOGON_ID are set and before any other
		/// method. The DataAccessRight call here loads the SALESTM rules that later AccessCondition
		/// calls rely on.
		/// </summary>
		public void Initialize()
		{
			objDefault.ZZLiveBlock = ZZLiveBlock;
			objDefault.Trans = Trans;
			objDefault.ZZLOGON_ID = ZZLOGON_ID;
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;
			_DataPermission.ZZLiveBlock = ZZLiveBlock;
			_DataPermission.Trans = Trans;
			_DataPermission.TABLE_NAME = "SALESTM";
			_DataPermission.ZZLOGON_ID = ZZLOGON_ID;
			_DataPermission.DataAccessRight();
			_DocsPermission.ZZLiveBlock = ZZLiveBlock;
			_DocsPermission.Trans = Trans;
			_Setting.ZZLOGON_ID = ZZLOGON_ID;
			_Setting.Trans = Trans;

		}

		public UID02122AE Verify(UID02122AE _Entity)
		{
			// Trimming before the empty test makes a whitespace-only code count as missing; a null
			// SALES_CODE would throw here, since Trim is called on it directly.
			_Entity.SALES_CODE = _Entity.SALES_CODE.Trim();
			if (String.IsNullOrEmpty(_Entity.SALES_CODE)) {
				_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataMiss",""));
			}
			// The name is not trimmed, so a name of only spaces passes this check.
			if (String.IsNullOrEmpty(_Entity.SALES_NAME01)) {
				_Entity.Exceptions.Add(new LogisticException("SALES_NAME01","DataMiss",""));
			}
			// The term is optional; it is looked up only when a value is supplied, and one
			// matching row is enough.
			if (!String.IsNullOrEmpty(_Entity.SALES_TERM)) {
				objRetrieveEntity = new CriteriaRetrieve(typeof(SALTERMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("SALES_TERM",_Entity.SALES_TERM);
				// Switching to SALTERM applies the term table's access rules to this lookup.
				// Restoring SALESTM right after is needed, because Retrieves and AddNew later use
				// this helper with the sales table's rules.
				_DataPermission.TABLE_NAME = "SALTERM";
				_DataPermission.AccessCondition(objCondition);
				_DataPermission.TABLE_NAME = "SALESTM";
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				if (objEntityContainer.Count == 0) {
					_Entity.Exceptions.Add(new LogisticException("SALES_TERM","DataNotFd",_Entity.SALES_TERM));
				} else {
					SALTERMEntity objEntity = (SALTERMEntity) objEntityContainer[0];
					// A row that comes back unverified is reported exactly like a missing one; on
					// success the stored term value is copied back onto the entity.
					if (objEntity.Verified) { 
						_Entity.SALES_TERM = objEntity.SALES_TERM;
					} else {
						_Entity.Exceptions.Add(new LogisticException("SALES_TERM","DataNotFd",_Entity.SALES_TERM));
					}
				}
			}


			return _Entity;
		}

		/// <summary>
		/// Each entity is verified in list order. Because the single-entity Verify returns its own
		/// argument, the new list holds the same instances, now carrying their exceptions.
		/// </summary>
		public List<UID02122AE> Verify(List<UID02122AE> _Entitys)
		{
			List<UID02122AE> _newEntitys = new List<UID02122AE>();
			foreach (UID02122AE objEntity in _Entitys) {
				_newEntitys.Add(Verify(objEntity));
			}
			return _newEntitys;
		}

		/// <summary>
		/// Each field is passed with its current value to getDefault, and the field is replaced by
		/// whatever comes back, for all seven editable fields.
		/// </summary>
		public UID02122AE Default(UID02122AE _Entity)
		{
			_Entity.SALES_CODE = objDefault.getDefault("SALES_CODE", _Entity.SALES_CODE);
			_Entity.SALES_NAME01 = objDefault.getDefault("SALES_NAME01", _Entity.SALES_NAME01);
			_Entity.DIRECT_LINE = objDefault.getDefault("DIRECT_LINE", _Entity.DIRECT_LINE);
			_Entity.MAIL_ADDR = objDefault.getDefault("MAIL_ADDR", _Entity.MAIL_ADDR);
			_Entity.JOIN_DATE = objDefault.getDefault("JOIN_DATE", _Entity.JOIN_DATE);
			_Entity.SALES_TERM = objDefault.getDefault("SALES_TERM", _Entity.SALES_TERM);
			_Entity.SALES_GROUP = objDefault.getDefault("SALES_GROUP", _Entity.SALES_GROUP);
			return _Entity;
		}
		
		public List<UID02122AE> Default(List<UID02122AE> _Entitys)
		{
			List<UID02122AE> _newEntitys = new List<UID02122AE>();
			foreach (UID02122AE objEntity in _Entitys) {
				_newEntitys.Add(Default(objEntity));
			}
			return _newEntitys;
		}
 
		/// <summary>
		/// Builds a grid of rows from the query definition QID02122A, filtered by the T1/V1, T2/V2
		/// and T3/V3 pairs in the event data. The result is stored in _Entity.Wxf.
		/// </summary>
		public UID02122AE Search(XEventArgs objEventArgs,UID02122AE _Entity)
		{
			ZZSQLStatement objZZSQLStatement;
			ZZQLite oZZQLite; 
			QueryRows objQueryRows;

			if (_DocsPermission.AccessRight("UID02122A",ZZLOGON_ID,"ACCESS") == false) {
				_Entity.Exceptions.Add(new LogisticException("UID02122A","NotAccessRight",""));
				return _Entity;
			}

			objZZSQLStatement = new ZZSQLStatement();
			objZZSQLStatement.Trans = Trans;
			objZZSQLStatement.UID_CODE = "UID02122A";
			objZZSQLStatement.ZZLiveBlock = ZZLiveBlock;
			// One row more than requested is allowed; for example, Top 50 reads at most 51 rows,
			// both here and in QueryRows.Top.
			objZZSQLStatement.Restrict = objEventArgs.Top + 1;
			objZZSQLStatement.Process("QID02122A");

			oZZQLite = objZZSQLStatement.oZZQLite; 
			oZZQLite.AddXWhereClause("",objEventArgs.Data["T1"],objEventArgs.Data["V1"]);
			oZZQLite.AddXWhereClause("",objEventArgs.Data["T2"],objEventArgs.Data["V2"]);
			oZZQLite.AddXWhereClause("",objEventArgs.Data["T3"],objEventArgs.Data["V3"]);
			// Make must follow the three AddXWhereClause calls, since its SQLStatement output is
			// what QueryRows runs.
			oZZQLite.Make();
			
			objQueryRows = new QueryRows(Trans);
			objQueryRows.CommandText = oZZQLite.SQLStatement;
			objQueryRows.Top = objEventArgs.Top + 1;
			objQueryRows.Open(); 

			Wxf objWXF = new Wxf();
			
			// Columns are declared once, between XDeclareStart and XDeclareFinal, in
			// AttributeMappings order; each row below fills cells by mapping name.
			objWXF.XDeclareStart();
			foreach (AttributeMapping objAttributeMapping in oZZQLite.AttributeMappings) {
				objWXF.XDeclare(objAttributeMapping);
			}
			objWXF.XDeclareFinal();
			
			ZZCOLUMN	oZZCOLUMN;
			oZZCOLUMN = new ZZCOLUMN();
			oZZCOLUMN.Trans = Trans;
			
			while (objQueryRows.EOF == false) {
				string STR_P_DATA;
				STR_P_DATA = "";
				objWXF.AddNew();
				// Cell position in the query row is taken to match mapping order, so the
				// select-column order and AttributeMappings order must agree.
				int iIndex = 0;
				foreach (AttributeMapping objAttributeMapping in oZZQLite.AttributeMappings) {
					object oValue = objQueryRows[iIndex];
					objWXF[objAttributeMapping.Name] = oValue;
					// Column metadata is looked up for every cell. Key columns each contribute
					// Base64 of "COLUMN=value", joined by "|". For example, a single key
					// SALES_CODE with value S01 gives the Base64 of "SALES_CODE=S01".
					oZZCOLUMN.getDefault(objAttributeMapping.TableName,objAttributeMapping.ColumnName);
					if (oZZCOLUMN.PK_COLUMN_BIT == true) {
						if (STR_P_DATA != ""){STR_P_DATA += "|";}
						STR_P_DATA += ZZGeneral.Base64Encoder(objAttributeMapping.ColumnName + "=" + oValue);
					}
					iIndex++;
				}
				// PK_DATA lets the caller identify each grid row by its key columns, without
				// depending on display columns.
				objWXF.PK_DATA = STR_P_DATA;
				objWXF.Update();
				objQueryRows.MoveNext();
			} 			
			
			objQueryRows.Close();
			
			_Entity.Wxf = objWXF;
			return _Entity;
		}

		/// <summary>
		/// Finds one SALESTM record for a navigation mode given in UDEF_CODE and copies it into the
		/// entity. Only the first row of the ordered result is used.
		/// </summary>
		public UID02122AE Retrieves(XEventArgs objEventArgs,UID02122AE _Entity)
		{
			List<SALESTMEntity> objEntitys;
			SALESTMEntity objEntity;
			CriteriaRetrieve objRetrieve;
			
			if (_DocsPermission.AccessRight("UID02122A",ZZLOGON_ID,"ACCESS") == false) {
				_Entity.Exceptions.Add(new LogisticException("UID02122A","NotAccessRight",""));
				return _Entity;
			}

			objRetrieve = new CriteriaRetrieve(typeof(SALESTMEntity));
			objRetrieve.Top = objEventArgs.Top;
			objCondition = objRetrieve.NewCondition();
			// The configured sort direction, read with "YES" as the setting's default argument.
			// FIRST sorts with it and LAST against it; ascending codes A, B, C give A for FIRST
			// and C for LAST.
			bool ZZOrderByAsc = _Setting.getBoolean("ZZOrderByAsc","YES");
			
			switch(objEventArgs.UDEF_CODE) {
			case "FIRST" :
				objRetrieve.OrderBy("SALES_CODE",ZZOrderByAsc);
				break;
			case "LAST" :
				objRetrieve.OrderBy("SALES_CODE",!ZZOrderByAsc);
				break;
			// NEXT uses P_DATA as the boundary when it is non-empty, otherwise SALES_CODE. It
			// keeps a strict comparison in the sort direction, so with ascending order and current
			// B the first row is C.
			case "NEXT" :
				if (_Entity.P_DATA == "") {
					if (ZZOrderByAsc == true) {
						objCondition.GreaterThan("SALES_CODE",_Entity.SALES_CODE);
					} else {
						objCondition.LessThan("SALES_CODE",_Entity.SALES_CODE);
					}
				} else {
					if (ZZOrderByAsc == true) {
						objCondition.GreaterThan("SALES_CODE",_Entity.P_DATA);
					} else {
						objCondition.LessThan("SALES_CODE",_Entity.P_DATA);
					}
				}
				objRetrieve.OrderBy("SALES_CODE",ZZOrderByAsc);
				break;
			// PREV always bounds on SALES_CODE and reverses the order, so with ascending order and
			// current B it asks for codes below B sorted descending and gets A.
			case "PREV" :
				if (ZZOrderByAsc == true) {
					objCondition.LessThan("SALES_CODE",_Entity.SALES_CODE);
				} else {
					objCondition.GreaterThan("SALES_CODE",_Entity.SALES_CODE);
				}
				objRetrieve.OrderBy("SALES_CODE",!ZZOrderByAsc);
				break;	
			case "CANCEL" :
				objRetrieve.OrderBy("SALES_CODE",ZZOrderByAsc);
				break;	
			case "LOOKUP" :
				ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
				ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

				{
					String oLOOKUP_COLUMN_NAME;
					String oLOOKUP_DATA;
					
					oLOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					oLOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];

					// Column names are separated by ';', and the same LOOKUP_DATA is matched
					// against each one. Whether each goes into a nested condition or straight into
					// objCondition depends on how many entries Data holds, not on the number of
					// columns.
					oLOOKUP_COLUMN_NAME += ";";
					string[] oLOOKUP_COLUMN_NAME_SET = oLOOKUP_COLUMN_NAME.Split(';');
					for (int i = 0;i < oLOOKUP_COLUMN_NAME_SET.Length;i++) {
						String oLOOKUP_COLUMN_NAME_STRING = oLOOKUP_COLUMN_NAME_SET[i];
						if (objEventArgs.Data.Count > 1) {
							Condition or = objCondition.NewCondition();
							or.Expression(oLOOKUP_COLUMN_NAME_STRING,oLOOKUP_DATA);
						} else {
							objCondition.Expression(oLOOKUP_COLUMN_NAME_STRING,oLOOKUP_DATA);
						}
					}
				}
	
				objRetrieve.OrderBy("SALES_CODE",ZZOrderByAsc);
				break;         
			// With a SALES_CODE given this is an exact match; with an empty code there is no
			// filter, and the first record in sort order is returned.
			case "ACTIVETAB" :
				if (_Entity.SALES_CODE != "") {
					objCondition.Equals("SALES_CODE",_Entity.SALES_CODE);
				}
				objRetrieve.OrderBy("SALES_CODE",ZZOrderByAsc);
				break;
			default:
				if (_Entity.SALES_CODE != "") {
					objCondition.Equals("SALES_CODE",_Entity.SALES_CODE);
				}
				objRetrieve.OrderBy("SALES_CODE",ZZOrderByAsc);
				break;
			}
			
			// Applied after the switch so that every mode is limited to the rows this logon may
			// see.
			_DataPermission.AccessCondition(objCondition);
			objEntitys = Trans.RetrieveEntitys<SALESTMEntity>(objRetrieve);
			ZZTrace.Debug(ZFILE_NAME,"...123456...[" + objEntitys.Count);

			// With no rows, NEXT reports DataEOF, PREV reports DataBOF and FIRST or LAST report
			// DataBlank. LOOKUP falls through to the final return unchanged, ACTIVETAB and the
			// rest return unchanged, and CANCEL alone still marks the entity Verified.
			if ((objEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "NEXT")) {
				_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataEOF","DataEOF"));
				return _Entity;
			}
			
			if ((objEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "PREV")) {
				_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataBOF","DataBOF"));
				return _Entity;
			}
			
			if ((objEntitys.Count == 0) && ((objEventArgs.UDEF_CODE == "FIRST") || (objEventArgs.UDEF_CODE == "LAST"))) {
				_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataBlank","DataBlank"));
				return _Entity;
			}

			if ((objEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "LOOKUP")) {
			} else if ((objEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "ACTIVETAB")) {
				return _Entity;
			} else if (objEntitys.Count == 0) {
				if (objEventArgs.UDEF_CODE == "CANCEL") {
					_Entity.DATA_STATUS_CODE = "Verified";
				}
				return _Entity;
			} else {
				objEntity = objEntitys[0];
				ZZTrace.IXLELIN_DEBUG_LOG = true;

				_Entity.SALES_CODE = objEntity.SALES_CODE;
				_Entity.SALES_NAME01 = objEntity.SALES_NAME01;
				_Entity.DIRECT_LINE = objEntity.DIRECT_LINE;
				_Entity.MAIL_ADDR = objEntity.MAIL_ADDR;
				_Entity.JOIN_DATE = objEntity.JOIN_DATE;
				_Entity.SALES_TERM = objEntity.SALES_TERM;
				_Entity.SALES_GROUP = objEntity.SALES_GROUP;
				
				// Audit dates are converted to strings, and the audit fields and the six security
				// codes are copied into the U-prefixed display fields.
				_Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
				_Entity.UZADD_USER = objEntity.ZADD_USER;
				_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
				_Entity.UZCHG_USER = objEntity.ZCHG_USER;				
				_Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
				

				_Entity.DATA_STATUS_CODE = "Verified";
			}
			return _Entity;
		}

		/// <summary>
		/// Order matters here: the right check, then Verify, then the duplicate check, then
		/// stamping and saving. Any error returns before the database is written.
		/// </summary>
		public UID02122AE AddNew(UID02122AE _Entity)
		{
			SALESTMEntity objEntity;

			if (_DocsPermission.AccessRight("UID02122A",ZZLOGON_ID,"ADDNEW") == false) {
				_Entity.Exceptions.Add(new LogisticException("UID02122A","NotAddnewRight",""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "ADDNEW";
			_Entity = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0) {
				return _Entity;
			} 

			objEntity = new SALESTMEntity();
			
			objEntity.SALES_CODE = _Entity.SALES_CODE;
			// Only the key is set, so RetrieveEntity fills the object if a row exists. This lookup
			// has no data-permission condition, so a row the user cannot see still blocks the
			// insert as DataExist.
			Trans.RetrieveEntity(objEntity);
			if (objEntity.Verified == true) {
				_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataExist",_Entity.SALES_CODE));
				return _Entity;
			} 
 

			objEntity.ZADD_DATE = DateTime.Now;
			objEntity.ZADD_USER = ZZLOGON_ID;
			// Resetting the table and reloading the rights makes ACCESS_AUTH hold the SALESTM
			// values that are stamped as the new row's security codes and SECURITY_RIGHT.
			_DataPermission.TABLE_NAME = "SALESTM";
			_DataPermission.DataAccessRight();
			objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

			_Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
			_Entity.UZADD_USER = objEntity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = objEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
			
			
			objEntity.SALES_CODE = _Entity.SALES_CODE;
			objEntity.SALES_NAME01 = _Entity.SALES_NAME01;
			objEntity.DIRECT_LINE = _Entity.DIRECT_LINE;
			objEntity.MAIL_ADDR = _Entity.MAIL_ADDR;
			objEntity.JOIN_DATE = _Entity.JOIN_DATE;
			objEntity.SALES_TERM = _Entity.SALES_TERM;
			objEntity.SALES_GROUP = _Entity.SALES_GROUP;
			Trans.SaveChanges(objEntity); 
			
			_Entity.DATA_STATUS_CODE = "Verified";
			return _Entity;
		} 
		
		/// <summary>
		/// Errors from this empty-code check and from Verify accumulate; any error stops the update
		/// before the record is read.
		/// </summary>
		public UID02122AE Update(UID02122AE _Entity)
		{
			SALESTMEntity objEntity;

			if (_DocsPermission.AccessRight("UID02122A",ZZLOGON_ID,"UPDATE") == false) {
				_Entity.Exceptions.Add(new LogisticException("UID02122A","NotUpdateRight",""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "UPDATE";
			if (_Entity.SALES_CODE == "") {
				_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataMiss",""));
			}
			_Entity = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0) {return _Entity;}
			
			objRetrieveEntity = new CriteriaRetrieve(typeof(SALESTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("SALES_CODE",_Entity.SALES_CODE);
			// UpdateCondition limits the lookup to rows this logon may change, so a row outside
			// those rules is reported as DataNotFd, the same as a missing one.
			_DataPermission.UpdateCondition(objCondition);
			EntityObject objOriginalEntity = Trans.RetrieveEntity(objRetrieveEntity);
			if (objOriginalEntity != null) {
				objEntity = (SALESTMEntity) objOriginalEntity;
				if (objEntity.Verified == true) {

					// Only the change stamp is set; the creation stamp and security codes keep
					// their stored values and are echoed back after saving.
					objEntity.ZCHG_DATE = DateTime.Now;
					objEntity.ZCHG_USER = ZZLOGON_ID;
					
					objEntity.SALES_CODE = _Entity.SALES_CODE;
					objEntity.SALES_NAME01 = _Entity.SALES_NAME01;
					objEntity.DIRECT_LINE = _Entity.DIRECT_LINE;
					objEntity.MAIL_ADDR = _Entity.MAIL_ADDR;
					objEntity.JOIN_DATE = _Entity.JOIN_DATE;
					objEntity.SALES_TERM = _Entity.SALES_TERM;
					objEntity.SALES_GROUP = _Entity.SALES_GROUP;
					Trans.SaveChanges(objEntity);  

					_Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
					_Entity.UZADD_USER = objEntity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
					_Entity.UZCHG_USER = objEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
					
					_Entity.DATA_STATUS_CODE = "Verified";
				} else {
					_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataNotFd",""));
				}
			} else {
				_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataNotFd",""));
			}
			
			return _Entity;
		} 

        /// <summary>
        /// Unlike Update, Delete does not call Verify; an empty code returns at once with DataMiss.
        /// </summary>
        public UID02122AE Delete(UID02122AE _Entity)
		{
			if (_DocsPermission.AccessRight("UID02122A",ZZLOGON_ID,"DELETE") == false) {
				_Entity.Exceptions.Add(new LogisticException("UID02122A","NotDeleteRight",""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "DELETE";
			
			if (_Entity.SALES_CODE == "") {
				_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataMiss",""));
				return _Entity;
			}

			objRetrieveEntity = new CriteriaRetrieve(typeof(SALESTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("SALES_CODE",_Entity.SALES_CODE);
 			// DeleteCondition restricts the match to deletable rows; a row outside those rules
 			// yields DataNotFd rather than a permission error.
 			_DataPermission.DeleteCondition(objCondition);
			EntityObject objOriginalEntity = Trans.RetrieveEntity(objRetrieveEntity);
			if (objOriginalEntity != null) {
				if (objOriginalEntity.Verified == true) {
					Trans.DeleteEntity(objOriginalEntity); 
				} else {
					_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataNotFd",""));
				}
			} else {
				_Entity.Exceptions.Add(new LogisticException("SALES_CODE","DataNotFd",""));
			}
			return _Entity;
		}

		/// <summary>
		/// Returns the entity unchanged for every event passed in.
		/// </summary>
		public UID02122AE UserDefine(XEventArgs cMethod,UID02122AE _Entity)
		{
			return _Entity;
		}
	}	
}
