/*
 * Tests the card key lifecycle on one blank card. CscPwd checks the blank key, PasswordCard writes
 * the till key from Pos_Card_Pwd, CheckPwd checks the till key and RestCard restores the blank
 * key. Each step relies on the card state the previous step left, so the order of calls matters.
 * Two shorter tests cover a 4428 restore without its library and GetEnPassWord called directly.
 */
using EvneTro;
using K.CardDeviceService.Tools;
using K.Core.Common;
using K.Model.Responses;
using Xunit;

namespace KPos.Tests.Card
{
    /// <summary>Job 2: the card key is set, checked and restored to the blank key.</summary>
    public class CardKeyTests
    {
        [Fact]
        public void The_card_key_is_set_checked_and_restored()
        {
            using (new CardReaderRun(CardIssueTests.IcReader, CardReaderRun.BlankCard(3)))
            {
                CardIssueTests.ConnectShell();

                Assert.Equal("0", Util.GetICCardData("CscPwd").RetCode);          // blank key
                // After this, the card holds 135790 from ConnectShell, so CheckPwd passes and the
                // blank-key CscPwd fails.
                Assert.Equal("0", Util.GetICCardData("PasswordCard").RetCode);
                Assert.Equal("0", Util.GetICCardData("CheckPwd").RetCode);
                Assert.Equal("校验密码失败！", Util.GetICCardData("CscPwd").Message);

                // With the wrong key configured, the check fails and the restore is refused, since
                // it must first open the card with its current key.
                GlobalClass.Config.Pos_Card_Pwd = "000000";
                CardResultDataModel wrong = Util.GetICCardData("CheckPwd");
                Assert.Equal(new[] { "-1", "校验密码失败！" }, new[] { wrong.RetCode, wrong.Message });
                Assert.Equal("-1", Util.GetICCardData("RestCard").RetCode);        // needs the card's key

                GlobalClass.Config.Pos_Card_Pwd = "135790";
                // With the right key the restore succeeds, after which the blank key passes again
                // and the till key fails.
                Assert.Equal("0", Util.GetICCardData("RestCard").RetCode);
                Assert.Equal("0", Util.GetICCardData("CscPwd").RetCode);
                Assert.Equal("-1", Util.GetICCardData("CheckPwd").RetCode);
            }
        }

        [Fact]
        public void A_mingtai_4428_restore_gets_past_the_clear_to_the_reader()
        {
            using (new CardReaderRun(CardIssueTests.IcReader.Replace("明华M1-U010&", "明泰接触式(4428)&")))
            {
                CardIssueTests.ConnectShell();
                // No reader library here: the clear's write must reach the reader, not stop at its own length check.
                CardResultDataModel restored = Util.GetICCardData("RestCard");
                // A library-missing error shows the clear's write reached the reader.
                Assert.Equal("-1", restored.RetCode);
                Assert.StartsWith("请检查您的目录下", restored.Message);
            }
        }

        [Fact]
        public void The_customer_key_is_converted_for_the_configured_reader()
        {
            var parm = new FendaRelParm { CscSup = "明华奥汉&", ErpVersion = "ADV10", PassWord = "656667" };
            // GetEnPassWord is reached through the static FendaRelCommon.KCFun, which must carry
            // this parm as its KCParm.
            FendaRelCommon.KCFun = new FendaRelFun { KCParm = parm };
            // For this reader and ERP version, 656667 comes out as ABC, the characters with codes
            // 65, 66 and 67.
            Assert.Equal("ABC", FendaRelCommon.KCFun.GetEnPassWord(parm));
        }
    }
}
