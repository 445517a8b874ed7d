/*
 * Checks JSONOper's two conversions: JSON text to NtfResult, with null for malformed text, and
 * ClientParam to JSON keyed by field name, with null for a null argument.
 */
using Xunit;

namespace PriveZa
{
    public class JSONOperTests
    {
        [Fact]
        public void Json2NtfResultParsesAndGivesNullForBrokenText()
        {
            NtfResult res = JSONOper.Instance().Json2NtfResult("{\"success\":true,\"errorInfo\":\"请放入卡片!\"}");
            Assert.True(res.success);
            Assert.Equal("请放入卡片!", res.errorInfo);
            // "{success" breaks off inside the object, so the expected result is null rather than
            // a thrown exception.
            Assert.Null(JSONOper.Instance().Json2NtfResult("{success"));
        }

        [Fact]
        public void ClientParam2JsonWritesTheFieldNames()
        {
            ClientParam param = new ClientParam();
            param.macAddress = "00-11-22-33-44-55";
            param.version = "1.0";
            string json = JSONOper.Instance().ClientParam2Json(param);
            Assert.Contains("\"macAddress\":\"00-11-22-33-44-55\"", json);
            Assert.Contains("\"version\":\"1.0\"", json);
            Assert.Null(JSONOper.Instance().ClientParam2Json(null));
        }
    }
}
