/*
 * Writes and reads a member record through the UserCardMan singleton, with the reader type chosen
 * through ConfigOper. The card is a temp file named by MIFARE_CARD. A zero-filled 1024-byte file
 * acts as a blank card, and a missing file means no card.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace PriveZa
{
    /// <summary>
    /// 会员卡经 UserCardMan 在两种读卡器上读写 (icCardDevType 0 是 ACS, 其它是明华)。
    /// </summary>
    public class UserCardManTests : IDisposable
    {
        private readonly string card = Path.GetTempFileName();

        /// <summary>
        /// UserCardMan.Instance caches the reader in a static field. Clearing that field forces
        /// Instance to build a new reader for the configured type.
        /// </summary>
        private static UserCardMan Reader(int icCardDevType)
        {
            ConfigOper.Instance().icCardDevType = icCardDevType;
            typeof(UserCardMan).GetField("_cardMan", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return UserCardMan.Instance();
        }

        // 明华读卡器的读写由 MainWndTests 经网页测
        [Fact]
        public void AcsWrittenMemberReadsBack()
        {
            Environment.SetEnvironmentVariable("MIFARE_CARD", card);
            File.WriteAllBytes(card, new byte[1024]);
            UserCardMan man = Reader(0);
            Assert.True(man.Init());
            Assert.True(man.CheckCard());
            man.userInfo = JSONOper.Instance().Json2UserInfo("{\"userName\":\"张三\",\"phoneNumber\":\"13800000001\",\"sex\":\"1\",\"cardNumber\":\"C001\",\"money\":3,\"address\":\"北京\",\"birthday\":\"1990-01-01\",\"userID\":\"U1\"}");
            Assert.True(man.WriteUserInfo());

            // userInfo is cleared so that a passing ReadUserInfo can only have filled it from the
            // card.
            man.userInfo = null;
            Assert.True(man.ReadUserInfo());
            Assert.Equal("张三|13800000001|1|C001|北京|1990-01-01|U1", string.Join("|", man.userInfo.userName, man.userInfo.phoneNumber,
                man.userInfo.sex, man.userInfo.cardNumber, man.userInfo.address, man.userInfo.birthday, man.userInfo.userID));
        }

        [Fact]
        public void AcsReaderReportsMissingReaderAndCard()
        {
            Environment.SetEnvironmentVariable("MIFARE_CARD", null);
            UserCardMan man = Reader(0);
            // Init fails when no card file is named. Once a path is set, Init succeeds even if the
            // file is missing, and CheckCard then reports whether the file exists.
            Assert.False(man.Init());
            Environment.SetEnvironmentVariable("MIFARE_CARD", card);
            File.Delete(card);
            Assert.True(man.Init());
            Assert.False(man.CheckCard());
            File.WriteAllBytes(card, new byte[1024]);
            Assert.True(man.CheckCard());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MIFARE_CARD", null);
            File.Delete(card);
            // Dispose sets the config back to a non-zero reader type and clears the cached
            // singleton so later tests start fresh.
            Reader(3);
            typeof(UserCardMan).GetField("_cardMan", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
