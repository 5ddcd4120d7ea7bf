/*
 * Plays the page as a browser: TestDb.Page opens it with a query string, and TestDb.Post sends
 * back the fields the last response wrote, with "name=value" changes added. Each test feeds one
 * response's html into the next post, so state such as ZZVIEW_STATUS_CODE travels only in those
 * fields. Click sets the job in ZZEventArgs and the status to move to in ZZEventStatus. Field,
 * ReadOnly and GridRows read the resulting markup. Tests that change ZZSETTING or ZZCDF restore
 * them in finally blocks.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs of the page, each request run through UID02122AUI as the host runs it, posting
    /// back what the page wrote as a browser would.
    /// </summary>
    public class PageTests : IClassFixture<TestDb>
    {
        /// <summary>
        /// ZZLiveBlock selects the user: DEMO has every right here, VIEWER may only read, and
        /// NOBODY has no access.
        /// </summary>
        const string Demo = "ZZLiveBlock=DEMO";

        /// <summary>
        /// The changes go after the two event fields, so a test can retype inputs in the same
        /// click.
        /// </summary>
        static string Click(string html, string args, string status, params string[] changes)
        {
            return TestDb.Post(html, new[] { "ZZEventArgs=" + args, "ZZEventStatus=" + status }.Concat(changes).ToArray());
        }

        static string Field(string html, string name)
        {
            return TestDb.Fields(html)[name];
        }

        /// <summary>
        /// The regex needs the name attribute to come before " readonly" inside the same input tag.
        /// </summary>
        static bool ReadOnly(string html, string name)
        {
            return Regex.IsMatch(html, "<input [^>]*name=\"" + name + "\"[^>]* readonly");
        }

        /// <summary>
        /// Every grid row carries an XEvent('RETRIEVE:PICKUP',...) onclick, so counting that text
        /// counts the rows on the page.
        /// </summary>
        static int GridRows(string html)
        {
            return Regex.Matches(html, "RETRIEVE:PICKUP").Count;
        }

        /// <summary>
        /// Clicks Add (DEFAULT into ADDNEW with code, name and term blanked so defaults can fill
        /// them), then Save (ADDNEW back to VIEW) with the given changes.
        /// </summary>
        static string Add(string html, params string[] changes)
        {
            html = Click(html, "DEFAULT", "ADDNEW", "Txt_SALESTM_SALES_CODE=", "Txt_SALESTM_SALES_NAME01=", "Txt_SALESTM_SALES_TERM=");
            return Click(html, "ADDNEW", "VIEW", changes);
        }

        [Fact]
        public void Opening_shows_the_first_record_the_toolbar_the_lookup_and_a_grid_page()
        {
            // With no code in the link the page opens on S001, shows JOIN_DATE as yyyy/MM/dd and
            // posts back IsPostBack as 1.
            string html = TestDb.Page(Demo);
            Assert.Equal(new[] { "S001", "Alice Chen", "2019/03/01", "1", "" },
                new[] { "Txt_SALESTM_SALES_CODE", "Txt_SALESTM_SALES_NAME01", "Txt_SALESTM_JOIN_DATE", "IsPostBack", "ZZEventArgs" }.Select(n => Field(html, n)));
            // " *" marks a required caption; view mode offers Edit but not Save.
            Assert.Contains("<td>Name *</td>", html);
            Assert.Contains(">Edit</button>", html);
            Assert.DoesNotContain(">Save</button>", html);
            Assert.Contains("name=\"Txt_Quick\"", html);
            // The first grid page holds 15 rows, and the row of the record shown has class "mark".
            Assert.Equal(15, GridRows(html));
            Assert.Matches("class=\"mark\"[^>]*>(<td>[^<]*</td>)*<td>S001</td>", html);
            TestDb.Exec("INSERT INTO SALESTM (SALES_CODE, SALES_NAME01) VALUES ('S050', 'Page'), ('S051', 'Two')");
            // After two more inserts, Wxf_PAGE=2 holds the count beyond the first 15, including
            // S051.
            html = TestDb.Post(html, "Wxf_PAGE=2");
            Assert.Equal(int.Parse(TestDb.Value("SELECT COUNT(*) FROM SALESTM")) - 15, GridRows(html));
            Assert.Contains("<td>S051</td>", html);
        }

        [Fact]
        public void A_code_in_the_link_opens_that_record()
        {
            // lnk_SALESTM_SALES_CODE in the link opens that record.
            Assert.Equal("S003", Field(TestDb.Page(Demo + "&lnk_SALESTM_SALES_CODE=S003"), "Txt_SALESTM_SALES_CODE"));
        }

        [Fact]
        public void First_Prev_Next_Last_and_the_end_messages()
        {
            // NEXT from S001 gives S002; a second PREV runs past the start, shows the first-record
            // message and stays on S001.
            string html = Click(TestDb.Page(Demo), "RETRIEVE:NEXT", "VIEW");
            Assert.Equal("S002", Field(html, "Txt_SALESTM_SALES_CODE"));
            html = Click(Click(html, "RETRIEVE:PREV", "VIEW"), "RETRIEVE:PREV", "VIEW");
            Assert.Contains("Sales code: this is the first record", html);
            Assert.Equal("S001", Field(html, "Txt_SALESTM_SALES_CODE"));
            // LAST then NEXT shows the last-record message, and FIRST returns to S001.
            html = Click(Click(html, "RETRIEVE:LAST", "VIEW"), "RETRIEVE:NEXT", "VIEW");
            Assert.Contains("Sales code: this is the last record", html);
            Assert.Equal("S001", Field(Click(html, "RETRIEVE:FIRST", "VIEW"), "Txt_SALESTM_SALES_CODE"));
        }

        [Fact]
        public void Add_gives_defaults_and_Save_creates_the_record()
        {
            // Add blanks the form, fills the default term T30, makes the code editable and shows
            // Save.
            string html = Click(TestDb.Page(Demo), "DEFAULT", "ADDNEW", "Txt_SALESTM_SALES_CODE=", "Txt_SALESTM_SALES_NAME01=", "Txt_SALESTM_SALES_TERM=");
            Assert.Equal(new[] { "", "", "T30", "ADDNEW" },
                new[] { "Txt_SALESTM_SALES_CODE", "Txt_SALESTM_SALES_NAME01", "Txt_SALESTM_SALES_TERM", "ZZVIEW_STATUS_CODE" }.Select(n => Field(html, n)));
            Assert.False(ReadOnly(html, "Txt_SALESTM_SALES_CODE"));
            Assert.Contains(">Save</button>", html);
            // The default T30 is posted back unchanged, so the saved row gets it; after Save the
            // page is in VIEW and the code is read-only again.
            html = Click(html, "ADDNEW", "VIEW", "Txt_SALESTM_SALES_CODE=S200", "Txt_SALESTM_SALES_NAME01=Yuki");
            Assert.Equal(new[] { "S200", "Yuki", "VIEW" }, new[] { "Txt_SALESTM_SALES_CODE", "Txt_SALESTM_SALES_NAME01", "ZZVIEW_STATUS_CODE" }.Select(n => Field(html, n)));
            Assert.True(ReadOnly(html, "Txt_SALESTM_SALES_CODE"));
            Assert.Equal("Yuki|T30", TestDb.Value("SELECT SALES_NAME01 || '|' || SALES_TERM FROM SALESTM WHERE SALES_CODE = 'S200'"));
        }

        [Fact]
        public void Save_errors_show_their_messages_and_keep_the_input()
        {
            // A save without a name shows the message and stays in ADDNEW with every typed value
            // kept, so the same html can be reposted to retry.
            string html = Add(TestDb.Page(Demo), "Txt_SALESTM_SALES_CODE=S201", "Txt_SALESTM_MAIL_ADDR=x@example.com");
            Assert.Contains("Name: is required", html);
            Assert.Equal(new[] { "S201", "x@example.com", "ADDNEW" }, new[] { "Txt_SALESTM_SALES_CODE", "Txt_SALESTM_MAIL_ADDR", "ZZVIEW_STATUS_CODE" }.Select(n => Field(html, n)));
            // Both retries fail, on the unknown term and on the taken code, and S201 is never
            // written.
            Assert.Contains("Sales term: not found XX", Click(html, "ADDNEW", "VIEW", "Txt_SALESTM_SALES_NAME01=N", "Txt_SALESTM_SALES_TERM=XX"));
            Assert.Contains("Sales code: already exists S001", Click(html, "ADDNEW", "VIEW", "Txt_SALESTM_SALES_CODE=S001", "Txt_SALESTM_SALES_NAME01=N"));
            Assert.Equal("0", TestDb.Value("SELECT COUNT(*) FROM SALESTM WHERE SALES_CODE = 'S201'"));
        }

        [Fact]
        public void Edit_and_Save_update_the_record_and_Cancel_leaves_it()
        {
            // "RETRIEVE:" with an empty sub-job and status UPDATE enters edit mode: the key stays
            // read-only, the name becomes editable.
            string html = Click(TestDb.Page(Demo + "&lnk_SALESTM_SALES_CODE=S004"), "RETRIEVE:", "UPDATE");
            Assert.Equal("UPDATE", Field(html, "ZZVIEW_STATUS_CODE"));
            Assert.True(ReadOnly(html, "Txt_SALESTM_SALES_CODE"));
            Assert.False(ReadOnly(html, "Txt_SALESTM_SALES_NAME01"));
            html = Click(html, "UPDATE", "VIEW", "Txt_SALESTM_SALES_NAME01=Dave");
            Assert.Equal(new[] { "S004", "Dave", "VIEW" }, new[] { "Txt_SALESTM_SALES_CODE", "Txt_SALESTM_SALES_NAME01", "ZZVIEW_STATUS_CODE" }.Select(n => Field(html, n)));
            // CANCEL drops the typed name, returns to VIEW, and the saved name Dave stays in the
            // database.
            html = Click(Click(html, "RETRIEVE:", "UPDATE"), "RETRIEVE:CANCEL", "VIEW", "Txt_SALESTM_SALES_NAME01=Dropped");
            Assert.Equal("VIEW", Field(html, "ZZVIEW_STATUS_CODE"));
            Assert.Equal("Dave", TestDb.Value("SELECT SALES_NAME01 FROM SALESTM WHERE SALES_CODE = 'S004'"));
        }

        [Fact]
        public void Delete_removes_the_record_and_shows_the_next()
        {
            // After deleting S009 the page moves on to S010.
            string html = Click(TestDb.Page(Demo + "&lnk_SALESTM_SALES_CODE=S009"), "DELETE", "VIEW");
            Assert.Equal("S010", Field(html, "Txt_SALESTM_SALES_CODE"));
            Assert.Equal("0", TestDb.Value("SELECT COUNT(*) FROM SALESTM WHERE SALES_CODE = 'S009'"));
        }

        [Fact]
        public void Quick_lookup_finds_the_record_and_filters_the_grid()
        {
            // With ZZLOOKUP_ANY_COLUMN on, "bob@" searches every column, finds S002 and narrows
            // the grid to one row.
            string html = Click(TestDb.Page(Demo), "RETRIEVE:LOOKUP", "VIEW", "Txt_Quick=bob@");
            Assert.Equal(new[] { "S002", "ZZLOOKUP_ANY_COLUMN" }, new[] { "Txt_SALESTM_SALES_CODE", "Txt_Quick_Field" }.Select(n => Field(html, n)));
            Assert.Equal(1, GridRows(html));
            // Turned off, the lookup field becomes a column list starting with Sales code.
            TestDb.Exec("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'");
            try
            {
                html = TestDb.Page(Demo);
                Assert.Contains("<select name=\"Txt_Quick_Field\"><option value=\"SALESTM.SALES_CODE\">Sales code</option>", html);
                // The chosen column stays selected, and lowercase "south" finds S005 with five
                // rows in the grid.
                html = Click(html, "RETRIEVE:LOOKUP", "VIEW", "Txt_Quick_Field=SALESTM.SALES_GROUP", "Txt_Quick=south");
                Assert.Equal("S005", Field(html, "Txt_SALESTM_SALES_CODE"));
                Assert.Contains("<option value=\"SALESTM.SALES_GROUP\" selected>", html);
                Assert.Equal(5, GridRows(html));
            }
            finally { TestDb.Exec("UPDATE ZZSETTING SET SETTING_VALUE = 'YES' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'"); }
        }

        [Fact]
        public void A_grid_click_opens_that_row_and_marks_it()
        {
            string html = TestDb.Page(Demo);
            // The key is the third XEvent argument in S005's row; posting it as ZZEventOpts with
            // PICKUP opens that row and marks it.
            string key = Regex.Match(html, "PICKUP','VIEW','([^']*)'\\)\"><td>S005<").Groups[1].Value;
            html = Click(html, "RETRIEVE:PICKUP", "VIEW", "ZZEventOpts=" + key);
            Assert.Equal("S005", Field(html, "Txt_SALESTM_SALES_CODE"));
            Assert.Contains("class=\"mark\" onclick=\"XEvent('RETRIEVE:PICKUP','VIEW','" + key + "')\"><td>S005<", html);
        }

        [Fact]
        public void The_tab_brings_back_the_lookup_and_the_record_shown()
        {
            // After a lookup for Tsai, NEXT moves to S006 while posting a cleared lookup text and
            // stage S2.
            string html = Click(TestDb.Page(Demo), "RETRIEVE:LOOKUP", "VIEW", "Txt_Quick=Tsai");
            html = Click(html, "RETRIEVE:NEXT", "VIEW", "Txt_Quick=", "ZZEventStage=S2");
            Assert.Equal(new[] { "S006", "" }, new[] { "Txt_SALESTM_SALES_CODE", "Txt_Quick" }.Select(n => Field(html, n)));
            // ACTIVETAB, posted with an empty status and a blank code, restores S006, the earlier
            // lookup text and field, stage S2 as ZZVIEW_STAGEU_CODE and the one-row grid.
            html = Click(html, "RETRIEVE:ACTIVETAB", "", "Txt_SALESTM_SALES_CODE=");
            Assert.Equal(new[] { "S006", "Tsai", "ZZLOOKUP_ANY_COLUMN", "S2" },
                new[] { "Txt_SALESTM_SALES_CODE", "Txt_Quick", "Txt_Quick_Field", "ZZVIEW_STAGEU_CODE" }.Select(n => Field(html, n)));
            Assert.Equal(1, GridRows(html));
        }

        [Fact]
        public void Leaving_the_sales_term_refreshes_the_form_as_typed()
        {
            // In edit mode the term input calls RefreshData with XREF on blur, with quotes
            // HTML-encoded as &#39;, and offers COD, T30 and T60 in a datalist.
            string html = Click(TestDb.Page(Demo + "&lnk_SALESTM_SALES_CODE=S006"), "RETRIEVE:", "UPDATE");
            Assert.Contains("onblur=\"RefreshData(&#39;SALES_TERM&#39;,&#39;XREF&#39;,&#39;Txt_SALESTM_SALES_TERM&#39;);\" list=\"Txt_SALESTM_SALES_TERM_list\">"
                + "<datalist id=\"Txt_SALESTM_SALES_TERM_list\"><option value=\"COD\"><option value=\"T30\"><option value=\"T60\"></datalist>", html);
            // XREF:SALES_TERM redraws the form with typed values kept, stays in UPDATE and writes
            // nothing to the database.
            html = Click(html, "XREF:SALES_TERM", "UPDATE", "Txt_SALESTM_SALES_TERM=COD", "Txt_SALESTM_SALES_NAME01=Typed");
            Assert.Equal(new[] { "COD", "Typed", "UPDATE" }, new[] { "Txt_SALESTM_SALES_TERM", "Txt_SALESTM_SALES_NAME01", "ZZVIEW_STATUS_CODE" }.Select(n => Field(html, n)));
            Assert.Equal("Frank Lee", TestDb.Value("SELECT SALES_NAME01 FROM SALESTM WHERE SALES_CODE = 'S006'"));
        }

        [Fact]
        public void Security_captions_and_rights_follow_the_user()
        {
            // Only DEMO sees the Security code 1 caption; VIEWER still reads S001.
            Assert.Contains("<td>Security code 1</td>", TestDb.Page(Demo));
            string html = TestDb.Page("ZZLiveBlock=VIEWER");
            Assert.DoesNotContain("Security code 1", html);
            Assert.Equal("S001", Field(html, "Txt_SALESTM_SALES_CODE"));
            // VIEWER's add, update and delete each show a no-right message, and the database is
            // left unchanged.
            Assert.Contains("you have no right to add", Add(html, "Txt_SALESTM_SALES_CODE=S300", "Txt_SALESTM_SALES_NAME01=Guest"));
            Assert.Contains("you have no right to update", Click(Click(html, "RETRIEVE:", "UPDATE"), "UPDATE", "VIEW", "Txt_SALESTM_SALES_NAME01=Guest"));
            Assert.Contains("you have no right to delete", Click(html, "DELETE", "VIEW"));
            Assert.Equal("Alice Chen|0", TestDb.Value("SELECT MAX(SALES_NAME01) || '|' || (SELECT COUNT(*) FROM SALESTM WHERE SALES_CODE = 'S300') FROM SALESTM WHERE SALES_CODE = 'S001'"));
        }

        [Fact]
        public void A_custom_field_shows_in_ORDINAL_order_with_the_input_of_its_type()
        {
            // Two ZZCDF rows add custom fields: the ordinal 102500 puts VIP between the code and
            // the name, and 999000 puts Rate after the group.
            TestDb.Exec("INSERT INTO ZZCDF VALUES ('UID02122A', 'VIP', 'VIP', 'L', 1, 0, 'ADDNEW,UPDATE', 'N', '', 102500), ('UID02122A', 'RATE', 'Rate', 'N', 6, 2, 'UPDATE', 'Y', '', 999000)");
            try
            {
                string html = TestDb.Page(Demo);
                // Type L renders as a checkbox and type N as a text input, both named Txt_CDF_
                // plus the field code.
                Assert.Matches("Txt_SALESTM_SALES_CODE.*<td>VIP \\*</td><td><input class=\"xf\" type=\"checkbox\" name=\"Txt_CDF_VIP\".*Txt_SALESTM_SALES_NAME01", html);
                Assert.Matches("Txt_SALESTM_SALES_GROUP.*<td>Rate</td><td><input class=\"xf\" type=\"text\" name=\"Txt_CDF_RATE\"", html);
            }
            finally { TestDb.Exec("DELETE FROM ZZCDF"); }
        }

        [Fact]
        public void An_unknown_live_block_has_no_access()
        {
            // With no access the page shows the message and an empty code, so no record is loaded.
            string html = TestDb.Page("ZZLiveBlock=NOBODY");
            Assert.Contains("Salesperson: you have no access right", html);
            Assert.Equal("", Field(html, "Txt_SALESTM_SALES_CODE"));
        }
    }
}
