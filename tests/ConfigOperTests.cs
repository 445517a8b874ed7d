/*
 * Checks that ConfigOper fills its singleton's fields from config.xml in the working directory. It
 * also checks that a value ConfigOper cannot parse stops loading without an exception, while
 * values read before that value still take effect.
 */
using System.IO;
using Xunit;

namespace PriveZa
{
    public class ConfigOperTests
    {
        [Fact]
        public void ReadXmlFillsTheFields()
        {
            MainWndFixture.WriteConfig("config.xml", 9066, 0);
            Assert.True(ConfigOper.Instance().ReadXML());
            ConfigOper config = ConfigOper.Instance();
            Assert.Equal("http://127.0.0.1:9066", config.serverAddr);
            Assert.Equal("1.0", config.version);
            Assert.False(config.localDebug);
            Assert.True(config.jsErrorDisable);
            Assert.Equal(0, config.icCardDevType);
            Assert.Equal(11000, config.ieVersion);
        }

        [Fact]
        public void BrokenConfigIsReportedQuietlyAndKeepsTheFieldsReadBeforeIt()
        {
            MainWndFixture.WriteConfig("config.xml", 9066, 5);
            ConfigOper.Instance().ReadXML();
            // Port 9077 comes before the unparsable localDebug value "yes", and type 7 comes after
            // it, so expecting 9077 and 5 shows where loading stopped.
            File.WriteAllText("config.xml", File.ReadAllText("config.xml")
                .Replace("9066", "9077").Replace("<localDebug>false", "<localDebug>yes").Replace("<icCardDevType>5", "<icCardDevType>7"));
            ConfigOper.Instance().LoadConfigInfo();
            Assert.Equal("http://127.0.0.1:9077", ConfigOper.Instance().serverAddr);
            Assert.Equal(5, ConfigOper.Instance().icCardDevType);
        }
    }
}
