/*
 * Tests the reader settings kept in the [DEVICE] section of kmreadcard.ini. InitCardSetting
 * upgrades old-form keys. SetCardSetup and GetCardSetup are posted straight to km_readcard's
 * PostUrl. Post builds the form the shell sends, and Device reads single keys back from the ini.
 * Other tests cover a magnetic reader without its library, the set-up form polled under Xvfb, and
 * CompatibleCard run in-process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvneTro;
using K.CardDeviceService.Tools;
using K.Core.Common;
using K.Core.Tools;
using KPos.Tests.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace KPos.Tests.Card
{
    /// <summary>Job 3: reader settings in kmreadcard.ini, and the set-up form.</summary>
    public class CardSetupTests
    {
        /// <summary>A post as the shell builds it, with a fresh check string.</summary>
        public static T Post<T>(CardReaderRun run, string operType, Dictionary<string, string> more = null, string check = null) where T : class, new()
        {
            // The check string is built from the ErpVersion value and the current time, so each
            // post carries a new one unless a caller passes its own.
            var dic = new Dictionary<string, string>
            {
                { "OperType", operType }, { "CscType", "IC" }, { "ErpVersion", "ADV10" },
                { "PDChek", check ?? Util.GetEncString3("ADV102022@" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) },
            };
            // Entries in more replace the base keys with the same name, such as CscType=CK in the
            // LK-602 test.
            foreach (var kv in more ?? new Dictionary<string, string>()) dic[kv.Key] = kv.Value;
            return HttpHelper.PostResponse<T>(run.PostUrl, dic, 3000);
        }

        static string Device(string key) => Ini.Read(CardReaderRun.IniFile, "DEVICE", key);

        [Fact]
        public void Compatible_card_upgrades_the_old_settings_and_setup_is_written_and_read_back()
        {
            // Old-form settings: the supplier has no trailing &, the magnetic reader is NONE, and
            // CscRead and CscRemovelen are absent.
            using (var run = new CardReaderRun("CardType=IC卡[IC]\r\nCscSup=明华M1-U010\r\nCscCom=USB\r\nCscM1sector=2\r\nCscSupCK=NONE\r\n"))
            {
                GlobalClass.User = null;
                Assert.True(Util.InitCardSetting(new Dictionary<string, string>()));
                // After the upgrade, & is appended to the supplier, NONE becomes 无, CscRead=1 and
                // CscRemovelen=0 are added, and PostUrl is kept.
                Assert.Equal(new[] { "IC卡[IC]", "明华M1-U010&", "USB", "2", "无", "1", "0", run.PostUrl },
                    new[] { Device("CardType"), Device("CscSup"), Device("CscCom"), Device("CscM1sector"), Device("CscSupCK"), Device("CscRead"), Device("CscRemovelen"), Device("PostUrl") });

                // Each *Set field is stored under its name without the suffix, and
                // CscRemovelenCKSet is stored as CscRemovelen.
                var set = Post<JObject>(run, "SetCardSetup", new Dictionary<string, string>
                {
                    { "CscCardTypeSet", "IC卡[IC]+磁卡[MAG]" }, { "CscSupSet", "明华M1-U010&" }, { "CscComSet", "COM3" }, { "CscM1sectorSet", "5" },
                    { "CscSupCKSet", "SJE系列磁卡CK&" }, { "CscComCKSet", "COM4" }, { "CscHeaderSet", ";" }, { "CscFooterSet", "?" }, { "CscRemovelenCKSet", "1" },
                });
                Assert.Equal("设置读卡器配置成功！", (string)set["Message"]);
                Assert.Equal(new[] { "IC卡[IC]+磁卡[MAG]", "COM3", "5", "SJE系列磁卡CK&", "COM4", ";", "?", "1", "1" },
                    new[] { Device("CardType"), Device("CscCom"), Device("CscM1sector"), Device("CscSupCK"), Device("CscComCK"), Device("CscHeader"), Device("CscFooter"), Device("CscRemovelen"), Device("CscRead") });

                Assert.Equal("0", Util.GetICCardData("GetCardSetup").RetCode);
                var got = Post<JObject>(run, "GetCardSetup");
                Assert.Equal(new[] { "COM3", "5", "SJE系列磁卡CK&" }, new[] { (string)got["CscComSet"], (string)got["CscM1sectorSet"], (string)got["CscSupCKSet"] });
                // The IC supplier list must include the configured IC reader, and the magnetic
                // list must not.
                Assert.Contains("明华M1-U010&", got["OutICCscList"].ToString());
                Assert.DoesNotContain("明华M1-U010&", got["OutCKCscList"].ToString());
            }
        }

        [Fact]
        public void The_LK_602_magnetic_reader_is_opened_through_its_own_library()
        {
            using (var run = new CardReaderRun("CardType=磁卡[MAG]\r\nCscSup=无\r\nCscSupCK=LK-602磁卡CK&\r\nCscComCK=COM3\r\n"))
            {
                // Only the magnetic reader is set up and its library isn't copied into ICService,
                // so opening it fails and the error names the library.
                var init = Post<JObject>(run, "InitCardTest", new Dictionary<string, string> { { "CscType", "CK" } });
                Assert.Equal("-1", (string)init["RetCode"]);
                Assert.EndsWith("是否有动态库文件Lk60xWIN_km.dll", (string)init["Message"]);
            }
        }

        [Fact]
        public void The_setup_form_opens_and_is_polled_under_xvfb()
        {
            // The display flag starts Xvfb first, so the form has a screen to open on.
            using (var run = new CardReaderRun(CardIssueTests.IcReader, display: true))
            {
                GlobalClass.User = null;
                Assert.True(Util.CheckService(true));
                var first = Util.GetICCardData("SetupCard");
                Assert.Equal(new[] { "1", "请等待返回结果" }, new[] { first.RetCode, first.OutputString });
                // A second call while the form is open still answers 1, and the process must still
                // be running afterwards.
                Assert.Equal("1", Util.GetICCardData("SetupCard").RetCode);
                Assert.False(run.Process.HasExited);
            }
        }

        [Fact]
        public void Compatible_card_reports_its_success_to_the_caller()
        {
            string dir = Path.Combine(Path.GetTempPath(), "kpos-compatible");
            // RetCode starts at 1, so reading 0 afterwards shows that CallFunc reported its
            // success. The ZHJ check string matches ErpVersion, and the SysDir folder is removed
            // at the end.
            var parm = new FendaRelParm { OperType = "CompatibleCard", ErpVersion = "ZHJ", RetCode = 1, SysDir = dir, CscSupList = FendaRelFactory.GetCardTypeTable(),
                PDChek = Util.GetEncString3("ZHJ2022@" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
            FendaRelCommon.KCFun = new FendaRelFun { KCParm = parm };
            Assert.True(FendaRelCommon.KCFun.CallFunc(parm));
            Assert.Equal(0, parm.RetCode);
            Directory.Delete(dir, true);
        }
    }
}
