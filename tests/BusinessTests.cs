/*
 * Runs the business jobs of UID02122A straight through TestDb.Job under a chosen logon, checking
 * both the returned entity and the rows it leaves in the database. Retrieve, Sales and Errors are
 * shared helpers: Retrieve wraps a UDEF_CODE in XEventArgs, Sales builds an entity from code, name
 * and term, and Errors flattens its exceptions into comparable strings. All tests share one TestDb
 * fixture through IClassFixture. Tests that change ZZSETTING undo it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixlelin.Framework.Business;
using Ixlelin.UserPanel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of UID02122AM, run as the controller runs them.
    /// </summary>
    public class BusinessTests : IClassFixture<TestDb>
    {
        /// <summary>
        /// The logon defaults to ADMIN; salesCode is the record a move starts from, while column
        /// and text are read only for LOOKUP.
        /// </summary>
        static UID02122AE Retrieve(string code, string salesCode = "", string logonId = "ADMIN", string column = "", string text = "")
        {
            var args = new XEventArgs { UDEF_CODE = code };
            // LOOKUP takes its column and search text from args.Data, not from the entity.
            if (code == "LOOKUP") { args.Data["LOOKUP_COLUMN_NAME"] = column; args.Data["LOOKUP_DATA"] = text; }
            return TestDb.Job(m => m.Retrieves(args, new UID02122AE { SALES_CODE = salesCode }), logonId);
        }

        static UID02122AE Sales(string code, string name, string term = "")
        {
            return new UID02122AE { SALES_CODE = code, SALES_NAME01 = name, SALES_TERM = term };
        }

        /// <summary>
        /// Each exception becomes "Name:Logistic", for example "SALES_CODE:DataEOF", so a whole
        /// error list, order included, compares as one array.
        /// </summary>
        static string[] Errors(UID02122AE e)
        {
            return e.Exceptions.Select(x => x.Name + ":" + x.Logistic).ToArray();
        }

        [Fact]
        public void Retrieves_walk_the_records_in_code_order()
        {
            // In ascending order FIRST and LAST land on S001 and S016, and NEXT and PREV step one
            // code either side of S005.
            Assert.Equal("S001", Retrieve("FIRST").SALES_CODE);
            Assert.Equal("S016", Retrieve("LAST").SALES_CODE);
            Assert.Equal("S006", Retrieve("NEXT", "S005").SALES_CODE);
            Assert.Equal("S004", Retrieve("PREV", "S005").SALES_CODE);
            // CANCEL with no code gives S001, and ACTIVETAB stays on the code it is given.
            Assert.Equal("S001", Retrieve("CANCEL").SALES_CODE);
            Assert.Equal("S007", Retrieve("ACTIVETAB", "S007").SALES_CODE);
            // A blank UDEF_CODE reads the given code: JOIN_DATE comes back as a DateTime,
            // UZADD_DATE as yyyy/MM/dd HH:mm:ss text, and a found row is marked Verified.
            UID02122AE e = Retrieve("", "S003");
            Assert.Equal(new object[] { "Carol Wu", "COD", new DateTime(2021, 1, 4), "2024/01/02 09:00:00", "Verified" },
                new object[] { e.SALES_NAME01, e.SALES_TERM, e.JOIN_DATE, e.UZADD_DATE, e.DATA_STATUS_CODE });
            // A missing code is not an error; the entity is only marked Unproven.
            Assert.Equal("Unproven", Retrieve("", "S999").DATA_STATUS_CODE);
        }

        [Fact]
        public void Retrieve_ends_report_EOF_BOF_and_Blank()
        {
            // Moving past either end leaves exactly one SALES_CODE error, DataEOF after S016 and
            // DataBOF before S001.
            Assert.Equal(new[] { "SALES_CODE:DataEOF" }, Errors(Retrieve("NEXT", "S016")));
            Assert.Equal(new[] { "SALES_CODE:DataBOF" }, Errors(Retrieve("PREV", "S001")));
            // LOW may open the program but has data right 10 on SALESTM, and the asserts expect it
            // to see no rows at all, so LAST reports DataBlank.
            TestDb.Exec("INSERT INTO ZZDOCSRIGHT VALUES ('UID02122A', 'LOW', 'ACCESS'); INSERT INTO ZZDATAAUTH (LOGON_ID, TABLE_NAME, SECURITY_RIGHT) VALUES ('LOW', 'SALESTM', 10)");
            Assert.Equal(new[] { "SALES_CODE:DataBlank" }, Errors(Retrieve("LAST", "", "LOW")));
        }

        [Fact]
        public void Lookup_searches_one_column_or_any_listed_column()
        {
            // The column list is ';'-separated with empty entries skipped, and any listed column
            // may match: "lin" finds S002.
            Assert.Equal("S002", Retrieve("LOOKUP", "", "ADMIN", ";SALESTM.SALES_CODE;;SALESTM.SALES_NAME01", "lin").SALES_CODE);
            Assert.Equal("S011", Retrieve("LOOKUP", "", "ADMIN", "SALES_CODE", "S011").SALES_CODE);
            // "Lin" on SALES_CODE alone matches nothing, giving Unproven with no exceptions.
            UID02122AE e = Retrieve("LOOKUP", "", "ADMIN", "SALES_CODE", "Lin");
            Assert.Equal(new object[] { "Unproven", 0 }, new object[] { e.DATA_STATUS_CODE, e.Exceptions.Count });
        }

        [Fact]
        public void Order_follows_the_users_ZZOrderByAsc_setting()
        {
            // ZZOrderByAsc set to NO for ADMIN reverses the order: FIRST gives S016 and NEXT from
            // S005 gives S004.
            TestDb.Exec("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'ADMIN', 'NO')");
            try
            {
                Assert.Equal("S016", Retrieve("FIRST").SALES_CODE);
                Assert.Equal("S004", Retrieve("NEXT", "S005").SALES_CODE);
                Assert.Equal("S006", Retrieve("PREV", "S005").SALES_CODE);
                // GUEST still gets S001, so the setting applies only to the logon it is stored
                // for.
                Assert.Equal("S001", Retrieve("FIRST", "", "GUEST").SALES_CODE);
            }
            finally { TestDb.Exec("DELETE FROM ZZSETTING WHERE LOGON_ID = 'ADMIN'"); }
        }

        [Fact]
        public void Rows_above_the_users_data_right_are_not_found()
        {
            // S090 carries right 90, and the asserts expect it hidden from reads and from LAST.
            TestDb.Exec("INSERT INTO SALESTM (SALES_CODE, SALES_NAME01, ZSECURITY_RIGHT) VALUES ('S090', 'Secret', 90)");
            Assert.Equal("Unproven", Retrieve("", "S090").DATA_STATUS_CODE);
            Assert.Equal("S016", Retrieve("LAST").SALES_CODE);
            // Update and Delete of the hidden row report DataNotFd as if it did not exist, even
            // with a term of the same right, and the name stays Secret.
            Assert.Equal(new[] { "SALES_CODE:DataNotFd" }, Errors(TestDb.Job(m => m.Update(Sales("S090", "Open")))));
            TestDb.Exec("INSERT INTO SALTERM (SALES_TERM, ZSECURITY_RIGHT) VALUES ('T90', 90)");
            Assert.Equal(new[] { "SALES_CODE:DataNotFd" }, Errors(TestDb.Job(m => m.Update(Sales("S090", "Open", "T90")))));
            Assert.Equal(new[] { "SALES_CODE:DataNotFd" }, Errors(TestDb.Job(m => m.Delete(Sales("S090", "")))));
            Assert.Equal("Secret", TestDb.Value("SELECT SALES_NAME01 FROM SALESTM WHERE SALES_CODE = 'S090'"));
        }

        [Fact]
        public void AddNew_saves_a_stamped_record()
        {
            // The padded code " S0100 " is stored trimmed, and the row is stamped with the logon,
            // security code HQ, right 50 and today's date.
            UID02122AE e = TestDb.Job(m => m.AddNew(Sales(" S0100 ", "Zoe", "T60")));
            Assert.Empty(e.Exceptions);
            Assert.Equal(new[] { "Verified", "S0100", "ADMIN", "HQ" }, new[] { e.DATA_STATUS_CODE, e.SALES_CODE, e.UZADD_USER, e.USECURITY_CODE1 });
            Assert.Equal("Zoe|T60|ADMIN|HQ|50|" + DateTime.Now.ToString("yyyy-MM-dd"),
                TestDb.Value("SELECT SALES_NAME01 || '|' || SALES_TERM || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT || '|' || date(ZADD_DATE) FROM SALESTM WHERE SALES_CODE = 'S0100'"));
        }

        [Fact]
        public void AddNew_rejects_missing_fields_an_unknown_term_and_a_taken_code()
        {
            // A blank-after-trim code, an empty name and an unknown term are all reported from one
            // call, in this order.
            Assert.Equal(new[] { "SALES_CODE:DataMiss", "SALES_NAME01:DataMiss", "SALES_TERM:DataNotFd" }, Errors(TestDb.Job(m => m.AddNew(Sales(" ", "", "XX")))));
            // A taken code gives DataExist and leaves the existing row untouched.
            Assert.Equal(new[] { "SALES_CODE:DataExist" }, Errors(TestDb.Job(m => m.AddNew(Sales("S001", "Twin")))));
            Assert.Equal("Alice Chen", TestDb.Value("SELECT SALES_NAME01 FROM SALESTM WHERE SALES_CODE = 'S001'"));
        }

        [Fact]
        public void Update_changes_the_record_and_stamps_it()
        {
            // Update stamps UZCHG_USER and ZCHG_DATE, which SQLite's IS NOT NULL turns into 1,
            // while UZADD_DATE keeps its seeded value.
            UID02122AE e = TestDb.Job(m => m.Update(Sales("S004", "David H.", "COD")));
            Assert.Empty(e.Exceptions);
            Assert.Equal(new[] { "ADMIN", "2024/01/02 09:00:00" }, new[] { e.UZCHG_USER, e.UZADD_DATE });
            Assert.Equal("David H.|COD|ADMIN|1", TestDb.Value("SELECT SALES_NAME01 || '|' || SALES_TERM || '|' || ZCHG_USER || '|' || (ZCHG_DATE IS NOT NULL) FROM SALESTM WHERE SALES_CODE = 'S004'"));
            Assert.Equal(new[] { "SALES_CODE:DataNotFd" }, Errors(TestDb.Job(m => m.Update(Sales("S999", "Nobody")))));
            Assert.Equal(new[] { "SALES_TERM:DataNotFd" }, Errors(TestDb.Job(m => m.Update(Sales("S004", "David", "XX")))));
        }

        [Fact]
        public void Delete_removes_the_record()
        {
            // Delete needs only the code; a blank code gives DataMiss, and deleting S008 again
            // gives DataNotFd.
            Assert.Empty(TestDb.Job(m => m.Delete(Sales("S008", ""))).Exceptions);
            Assert.Equal("0", TestDb.Value("SELECT COUNT(*) FROM SALESTM WHERE SALES_CODE = 'S008'"));
            Assert.Equal(new[] { "SALES_CODE:DataMiss" }, Errors(TestDb.Job(m => m.Delete(Sales("", "")))));
            Assert.Equal(new[] { "SALES_CODE:DataNotFd" }, Errors(TestDb.Job(m => m.Delete(Sales("S008", "")))));
        }

        [Fact]
        public void Default_fills_only_blank_fields()
        {
            // Default fills an empty term with T30 but keeps a term already given.
            Assert.Equal("T30", TestDb.Job(m => m.Default(new UID02122AE())).SALES_TERM);
            Assert.Equal("COD", TestDb.Job(m => m.Default(Sales("", "", "COD"))).SALES_TERM);
        }

        [Fact]
        public void Search_fills_the_grid_rows_with_their_keys()
        {
            // Tn names a column and Vn its value; SOUTH rows with a SALES_TERM matching "T" give
            // these five codes.
            var args = new XEventArgs { Top = 20 };
            args.Data["T1"] = "SALESTM.SALES_GROUP";
            args.Data["V1"] = "SOUTH";
            args.Data["T2"] = "SALESTM.SALES_TERM";
            args.Data["V2"] = "T";
            Wxf w = TestDb.Job(m => m.Search(args, new UID02122AE())).Wxf;
            Assert.Equal(new[] { "S005", "S006", "S011", "S012", "S016" }, w.Rows.Select(r => (string)r["SALES_CODE"]));
            // Each grid row's PK_DATA equals the PK_DATA of an entity holding that code.
            Assert.Equal(new UID02122AE { SALES_CODE = "S005" }.PK_DATA, w.Rows[0]["PK_DATA"]);
            Assert.Equal(6, w.Columns.Count);
            // With Top = 11 the grid holds 12 rows, one more than Top.
            Assert.Equal(12, TestDb.Job(m => m.Search(new XEventArgs { Top = 11 }, new UID02122AE())).Wxf.Rows.Count);
        }

        [Fact]
        public void UserDefine_returns_the_entity()
        {
            UID02122AE e = Sales("S001", "Alice");
            // UserDefine hands back the same instance it was given.
            Assert.Same(e, TestDb.Job(m => m.UserDefine(new XEventArgs(), e)));
        }

        [Fact]
        public void A_user_without_the_right_changes_nothing()
        {
            // Each refused change gives one error named after the program rather than a field.
            Assert.Equal(new[] { "UID02122A:NotAddnewRight" }, Errors(TestDb.Job(m => m.AddNew(Sales("S300", "Guest")), "GUEST")));
            Assert.Equal(new[] { "UID02122A:NotUpdateRight" }, Errors(TestDb.Job(m => m.Update(Sales("S002", "Guest")), "GUEST")));
            Assert.Equal(new[] { "UID02122A:NotDeleteRight" }, Errors(TestDb.Job(m => m.Delete(Sales("S002", "")), "GUEST")));
            Assert.Equal("Bob Lin|0", TestDb.Value("SELECT MAX(SALES_NAME01) || '|' || (SELECT COUNT(*) FROM SALESTM WHERE SALES_CODE = 'S300') FROM SALESTM WHERE SALES_CODE = 'S002'"));
            // An empty logon is refused both reading and searching.
            Assert.Equal(new[] { "UID02122A:NotAccessRight" }, Errors(Retrieve("FIRST", "", "")));
            Assert.Equal(new[] { "UID02122A:NotAccessRight" }, Errors(TestDb.Job(m => m.Search(new XEventArgs(), new UID02122AE()), "")));
        }
    }
}
