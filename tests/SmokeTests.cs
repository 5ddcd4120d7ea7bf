using Xunit;
namespace Tests
{
    public class SmokeTests : IClassFixture<TestDb>
    {
        [Fact]
        public void Opens()
        {
            string html = TestDb.Page("ZZLiveBlock=DEMO");
            Assert.Contains("Alice Chen", html);
            Assert.Equal("S001", TestDb.Fields(html)["Txt_SALESTM_SALES_CODE"]);
        }
    }
}
