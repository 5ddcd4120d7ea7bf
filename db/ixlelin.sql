-- Schema and seed rows of the salesperson screen UID02122A and the framework tables it reads.
CREATE TABLE SALESTM (SALES_CODE TEXT PRIMARY KEY, SALES_NAME01 TEXT, DIRECT_LINE TEXT, MAIL_ADDR TEXT, JOIN_DATE TEXT,
  SALES_TERM TEXT, SALES_GROUP TEXT, ZADD_DATE TEXT, ZADD_USER TEXT, ZCHG_DATE TEXT, ZCHG_USER TEXT,
  ZSECURITY_CODE1 TEXT, ZSECURITY_CODE2 TEXT, ZSECURITY_CODE3 TEXT, ZSECURITY_CODE4 TEXT, ZSECURITY_CODE5 TEXT, ZSECURITY_CODE6 TEXT,
  ZSECURITY_RIGHT INTEGER NOT NULL DEFAULT 0);
CREATE TABLE SALTERM (SALES_TERM TEXT PRIMARY KEY, ZADD_DATE TEXT, ZADD_USER TEXT, ZCHG_DATE TEXT, ZCHG_USER TEXT,
  ZSECURITY_CODE1 TEXT, ZSECURITY_CODE2 TEXT, ZSECURITY_CODE3 TEXT, ZSECURITY_CODE4 TEXT, ZSECURITY_CODE5 TEXT, ZSECURITY_CODE6 TEXT,
  ZSECURITY_RIGHT INTEGER NOT NULL DEFAULT 0);
-- Sign-in stand-in: each row is a live block (session id) of a signed-in user.
CREATE TABLE ZZLIVE (LIVE_BLOCK TEXT PRIMARY KEY, LOGON_ID TEXT, LOGON_LANG TEXT);
CREATE TABLE ZZDOCSRIGHT (UID_CODE TEXT, LOGON_ID TEXT, RIGHT_CODE TEXT);
CREATE TABLE ZZDATAAUTH (LOGON_ID TEXT, TABLE_NAME TEXT, SECURITY_CODE1 TEXT, SECURITY_CODE2 TEXT, SECURITY_CODE3 TEXT,
  SECURITY_CODE4 TEXT, SECURITY_CODE5 TEXT, SECURITY_CODE6 TEXT, SECURITY_RIGHT INTEGER);
CREATE TABLE ZZSETTING (SETTING_CODE TEXT, LOGON_ID TEXT, SETTING_VALUE TEXT);
CREATE TABLE ZZDEFAULT (UID_CODE TEXT, COLUMN_NAME TEXT, DEFAULT_VALUE TEXT);
CREATE TABLE ZZCAPTION (UID_CODE TEXT, LABEL_ID TEXT, CAPTION TEXT);
CREATE TABLE ZZUSQL (USQL_CODE TEXT PRIMARY KEY, SQL_TEXT TEXT);
CREATE TABLE ZZBTNS (BTNS_CODE TEXT, BTN_CODE TEXT, BTN_CLASS_CODE TEXT, EVENT_ARGS TEXT, EVENT_STATUS TEXT, VIEW_STATUS TEXT,
  DATA_STATUS TEXT, ORDINAL INTEGER);
CREATE TABLE ZZTAB (UID_CODE TEXT, PANEL_UID_CODE TEXT, ORDINAL INTEGER);
CREATE TABLE ZZCDF (UID_CODE TEXT, CDF_CODE TEXT, CDF_NAME01 TEXT, CDF_TP_CODE TEXT, CDF_LENGTH INTEGER, DECIMAL_POINT INTEGER,
  STATUS_CODE TEXT, COLUMN_NULLABLE TEXT, LABEL_ID TEXT, ORDINAL INTEGER);
CREATE TABLE ZZDEPEND (UID_CODE TEXT, COMPONENT_NAME TEXT);

INSERT INTO SALTERM (SALES_TERM, ZADD_DATE, ZADD_USER) VALUES ('COD', '2024-01-02 09:00:00', 'ADMIN'),
  ('T30', '2024-01-02 09:00:00', 'ADMIN'), ('T60', '2024-01-02 09:00:00', 'ADMIN');
INSERT INTO SALESTM (SALES_CODE, SALES_NAME01, DIRECT_LINE, MAIL_ADDR, JOIN_DATE, SALES_TERM, SALES_GROUP, ZADD_DATE, ZADD_USER, ZSECURITY_RIGHT) VALUES
  ('S001', 'Alice Chen', '02-2700-0001', 'alice@example.com', '2019-03-01 00:00:00', 'T30', 'NORTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S002', 'Bob Lin', '02-2700-0002', 'bob@example.com', '2020-07-15 00:00:00', 'T60', 'NORTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S003', 'Carol Wu', '04-2300-0003', 'carol@example.com', '2021-01-04 00:00:00', 'COD', 'CENTRAL', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S004', 'David Huang', '04-2300-0004', 'david@example.com', NULL, 'T30', 'CENTRAL', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S005', 'Emma Tsai', '07-3300-0005', 'emma@example.com', NULL, 'T30', 'SOUTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S006', 'Frank Lee', '07-3300-0006', 'frank@example.com', NULL, 'T60', 'SOUTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S007', 'Grace Ho', '02-2700-0007', 'grace@example.com', NULL, 'T30', 'NORTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S008', 'Henry Kuo', '02-2700-0008', 'henry@example.com', NULL, 'COD', 'NORTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S009', 'Irene Yang', '04-2300-0009', 'irene@example.com', NULL, 'T30', 'CENTRAL', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S010', 'Jack Lu', '04-2300-0010', 'jack@example.com', NULL, 'T60', 'CENTRAL', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S011', 'Kelly Hsu', '07-3300-0011', 'kelly@example.com', NULL, 'T30', 'SOUTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S012', 'Leo Chang', '07-3300-0012', 'leo@example.com', NULL, 'T30', 'SOUTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S013', 'Mia Lai', '02-2700-0013', 'mia@example.com', NULL, 'COD', 'NORTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S014', 'Nick Pan', '02-2700-0014', 'nick@example.com', NULL, 'T30', 'NORTH', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S015', 'Olivia Sung', '04-2300-0015', 'olivia@example.com', NULL, 'T60', 'CENTRAL', '2024-01-02 09:00:00', 'ADMIN', 50),
  ('S016', 'Peter Yeh', '07-3300-0016', 'peter@example.com', NULL, 'T30', 'SOUTH', '2024-01-02 09:00:00', 'ADMIN', 50);
INSERT INTO ZZLIVE VALUES ('DEMO', 'ADMIN', 'en'), ('VIEWER', 'GUEST', 'en');
INSERT INTO ZZDOCSRIGHT VALUES ('UID02122A', 'ADMIN', 'ACCESS'), ('UID02122A', 'ADMIN', 'ADDNEW'), ('UID02122A', 'ADMIN', 'UPDATE'),
  ('UID02122A', 'ADMIN', 'DELETE'), ('UID02122A', 'ADMIN', 'SECURITY_CODE'), ('UID02122A', 'GUEST', 'ACCESS');
INSERT INTO ZZDATAAUTH VALUES ('ADMIN', 'SALESTM', 'HQ', '', '', '', '', '', 50);
INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', '', 'YES'), ('ZZOrderByAsc', '', 'YES');
INSERT INTO ZZDEFAULT VALUES ('UID02122A', 'SALES_TERM', 'T30');
INSERT INTO ZZUSQL VALUES
  ('QID02122A', 'SELECT SALESTM.SALES_CODE, SALESTM.SALES_NAME01, SALESTM.DIRECT_LINE, SALESTM.MAIL_ADDR, SALESTM.SALES_TERM, SALESTM.SALES_GROUP FROM SALESTM ORDER BY SALESTM.SALES_CODE'),
  ('QDD02122A', 'SELECT SALESTM.SALES_CODE, SALESTM.SALES_NAME01 FROM SALESTM ORDER BY SALESTM.SALES_CODE'),
  ('SALES_TERM', 'SELECT SALTERM.SALES_TERM FROM SALTERM ORDER BY SALTERM.SALES_TERM');
INSERT INTO ZZBTNS VALUES ('BASIC', 'First', 'BASIC', 'RETRIEVE:FIRST', 'VIEW', 'VIEW', '', 1),
  ('BASIC', 'Prev', 'BASIC', 'RETRIEVE:PREV', 'VIEW', 'VIEW', '', 2),
  ('BASIC', 'Next', 'BASIC', 'RETRIEVE:NEXT', 'VIEW', 'VIEW', '', 3),
  ('BASIC', 'Last', 'BASIC', 'RETRIEVE:LAST', 'VIEW', 'VIEW', '', 4),
  ('BASIC', 'Add', 'BASIC', 'DEFAULT', 'ADDNEW', 'VIEW', '', 5),
  ('BASIC', 'Edit', 'BASIC', 'RETRIEVE:', 'UPDATE', 'VIEW', 'Verified', 6),
  ('BASIC', 'Delete', 'BASIC', 'DELETE', 'VIEW', 'VIEW', 'Verified', 7),
  ('BASIC', 'Save', 'BASIC', 'ADDNEW', 'VIEW', 'ADDNEW', '', 8),
  ('BASIC', 'Save', 'BASIC', 'UPDATE', 'VIEW', 'UPDATE', '', 9),
  ('BASIC', 'Cancel', 'BASIC', 'RETRIEVE:CANCEL', 'VIEW', 'ADDNEW,UPDATE', '', 10);
INSERT INTO ZZTAB VALUES ('UID02122A', 'UID02122A', 1);
INSERT INTO ZZCAPTION VALUES ('UID02122A', 'lbl_UID02122A', 'Salesperson'),
  ('UID02122A', 'lbl_SALES_CODE', 'Sales code'), ('UID02122A', 'lbl_SALES_NAME01', 'Name'),
  ('UID02122A', 'lbl_DIRECT_LINE', 'Direct line'), ('UID02122A', 'lbl_MAIL_ADDR', 'Mail address'),
  ('UID02122A', 'lbl_JOIN_DATE', 'Join date'), ('UID02122A', 'lbl_SALES_TERM', 'Sales term'),
  ('UID02122A', 'lbl_SALES_GROUP', 'Sales group'), ('UID02122A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
  ('', 'lbl_Date_Column_Title', 'yyyy/MM/dd'), ('', 'lbl_UXDIR_CODE', 'Folder'), ('', 'lbl_XUID_CODE', 'Program'),
  ('', 'lbl_USECURITY_CODE1', 'Security code 1'), ('', 'lbl_USECURITY_CODE2', 'Security code 2'),
  ('', 'lbl_USECURITY_CODE3', 'Security code 3'), ('', 'lbl_USECURITY_CODE4', 'Security code 4'),
  ('', 'lbl_USECURITY_CODE5', 'Security code 5'), ('', 'lbl_USECURITY_CODE6', 'Security code 6'),
  ('', 'lbl_USECURITY_RIGHT', 'Security right'), ('', 'lbl_USTAGE_CODE', 'Stage'),
  ('', 'lbl_UZADD_DATE', 'Added'), ('', 'lbl_UZADD_USER', 'Added by'), ('', 'lbl_UZCHG_DATE', 'Changed'), ('', 'lbl_UZCHG_USER', 'Changed by'),
  ('', 'lbl_First', 'First'), ('', 'lbl_Prev', 'Prev'), ('', 'lbl_Next', 'Next'), ('', 'lbl_Last', 'Last'), ('', 'lbl_Add', 'Add'),
  ('', 'lbl_Edit', 'Edit'), ('', 'lbl_Delete', 'Delete'), ('', 'lbl_Save', 'Save'), ('', 'lbl_Cancel', 'Cancel'), ('', 'lbl_Lookup', 'Lookup'),
  ('', 'lbl_DataMiss', 'is required'), ('', 'lbl_DataNotFd', 'not found'), ('', 'lbl_DataExist', 'already exists'),
  ('', 'lbl_DataEOF', 'this is the last record'), ('', 'lbl_DataBOF', 'this is the first record'), ('', 'lbl_DataBlank', 'there are no records'),
  ('', 'lbl_NotAccessRight', 'you have no access right'), ('', 'lbl_NotAddnewRight', 'you have no right to add'),
  ('', 'lbl_NotUpdateRight', 'you have no right to update'), ('', 'lbl_NotDeleteRight', 'you have no right to delete');
