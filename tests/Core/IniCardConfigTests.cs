using System;
using System.IO;
using K.Core.IniConfig;
using Xunit;

namespace KPos.Tests.Core
{
    /// <summary>Job: IniCardConfig reads and writes ICService\kmreadcard.ini [DEVICE] through the ini stand-in.</summary>
    public class IniCardConfigTests
    {
        [Fact]
        public void Card_settings_written_are_read_back_and_trim_a_magnetic_card_string()
        {
            // The ini lives in ICService under the base directory. It is created here and deleted
            // afterwards so nothing leaks into other tests.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ICService");
            Directory.CreateDirectory(dir);
            try
            {
                IniCardConfig.WriteCardValueByKey(IniCardConfig.CardTypeKey, "磁卡[MAG]");
                IniCardConfig.WriteCardValueByKey(IniCardConfig.CscHeaderKey, ";");
                IniCardConfig.WriteCardValueByKey(IniCardConfig.CscFooterKey, "?");

                string text = File.ReadAllText(Path.Combine(dir, "kmreadcard.ini"));
                Assert.Contains("[DEVICE]", text);
                Assert.Contains("CardType=磁卡[MAG]", text);
                Assert.Equal("磁卡[MAG]", IniCardConfig.ReadCardValueByKey(IniCardConfig.CardTypeKey, ""));
                // A key that was never written returns the default given.
                Assert.Equal("none", IniCardConfig.ReadCardValueByKey(IniCardConfig.PostUrlKey, "none"));
                // CardType 磁卡[MAG] maps to the CK operate code.
                Assert.Equal(((int)IniEnumCardTypeCode.CK).ToString(), IniCardConfig.GetCardOperate());
                // The header ";" and footer "?" written above are stripped from the card string.
                Assert.Equal("6228001", IniCardConfig.HandleCardString(";6228001?"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
