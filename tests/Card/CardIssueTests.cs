/*
 * Tests issuing, writing and reading IC cards through km_readcard. Each test starts a
 * CardReaderRun with a card image, connects with ConnectShell or CheckService, then either sends
 * Util.GetICCardData operations or reads through CardDeviceServiceImpl.Read, which answers with a
 * result and a message. Pos_Card_Pwd in GlobalClass.Config is the key the card is checked against,
 * so changing it between reads makes the reads fail. IcReader and ConnectShell are shared with the
 * other card test classes.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using K.CardDeviceService;
using K.CardDeviceService.Tools;
using K.Core.Common;
using K.Model.Responses;
using Xunit;

namespace KPos.Tests.Card
{
    /// <summary>Job 1: the shell issues cards, writes and reads them back through km_readcard.</summary>
    public class CardIssueTests
    {
        /// <summary>
        /// CscM1sector=2 puts the card data at bytes 128..191 of the image, the offset the ZHJ test
        /// writes to.
        /// </summary>
        public const string IcReader = "CardType=IC卡[IC]\r\nCscSup=明华M1-U010&\r\nCscCom=USB\r\nCscM1sector=2\r\nCscSupCK=无\r\n";

        /// <summary>The shell's card service with no user and the till's card password, checked to reach km_readcard.</summary>
        public static void ConnectShell()
        {
            GlobalClass.User = null;
            // 135790 is the till key that issued cards are locked with, and that CardKeyTests
            // writes to its card.
            GlobalClass.Config = new ConfigModel { Pos_Card_Pwd = "135790" };
            Assert.True(Util.CheckService(true));
        }

        public static Dictionary<string, string> ReadThroughShell()
        {
            // Read answers through a callback; the TaskCompletionSource turns it into a wait, and
            // TrySetResult ignores any second callback.
            var done = new TaskCompletionSource<Dictionary<string, string>>();
            new CardDeviceServiceImpl().Read(r => done.TrySetResult(r));
            // The test fails if no answer arrives within 20 seconds.
            Assert.True(done.Task.Wait(20000));
            return done.Task.Result;
        }

        [Fact]
        public void Two_cards_are_issued_written_and_read_back_and_a_wrong_key_is_refused()
        {
            using (var run = new CardReaderRun(IcReader, CardReaderRun.BlankCard(1)))
            {
                ConnectShell();

                // The shell read later returns only the leading ten characters of this string as
                // the card number.
                CardResultDataModel issued = Util.GetICCardData("SendCard", "1000000001**********0000001ABCDEFGH");
                Assert.Equal(new[] { "0", "发卡成功！" }, new[] { issued.RetCode, issued.Message });
                // Keeps card A's image after issuing, so it can be placed back on the reader after
                // card B.
                byte[] cardA = File.ReadAllBytes(run.Card);

                // A fresh blank card with serial 2 stands for the second card.
                File.WriteAllBytes(run.Card, CardReaderRun.BlankCard(2));
                Assert.Equal("0", Util.GetICCardData("SendCard", "2000000002**********0000001ABCDEFGH").RetCode);
                Assert.Equal("0", Util.GetICCardData("WriteCard", "2000000002**********0000002QRSTUVWX").RetCode);
                // ReadCard returns the whole stored string, which now begins with the data
                // WriteCard wrote over the issued data.
                Assert.StartsWith("2000000002**********0000002QRSTUVWX", Util.GetICCardData("ReadCard").OutputString);
                Assert.Equal("2000000002", ReadThroughShell()["result"]);

                File.WriteAllBytes(run.Card, cardA);
                var readA = ReadThroughShell();
                Assert.Equal(new[] { "1000000001", "" }, new[] { readA["result"], readA["message"] });

                // Only the till's key changes, not the card, so key A fails and the result comes
                // back empty.
                GlobalClass.Config.Pos_Card_Pwd = "246800";
                var refused = ReadThroughShell();
                Assert.Equal(new[] { "", "校验客户密码KeyA失败！" }, new[] { refused["result"], refused["message"] });
            }
        }

        [Fact]
        public void A_zhj_read_without_the_customer_key_on_the_card_is_retried_with_the_blank_key()
        {
            // Only the card number is written; the trailer keeps the all-0xff blank key while the
            // till key is something else.
            byte[] card = CardReaderRun.BlankCard(6);
            System.Text.Encoding.ASCII.GetBytes("3000000003**********").CopyTo(card, 2 * 64);
            using (var run = new CardReaderRun(IcReader, card))
            {
                // With the ZHJ ERP type, a failed customer-key read is retried with the blank key,
                // which is why this read succeeds.
                GlobalClass.User = new UserModel { Card_Erp_Type = "ZHJ" };
                GlobalClass.Config = new ConfigModel { Pos_Card_Pwd = "A1B2C3D4E5F6" };
                Assert.True(Util.CheckService(true));
                Assert.Equal("3000000003", ReadThroughShell()["result"]);

                // Offsets 48 and 58 of sector 2 are key A and key B. Setting both to 0x11 matches
                // neither the customer key nor the blank key, so the retry fails too.
                for (int i = 0; i < 6; i++) { card[2 * 64 + 48 + i] = 0x11; card[2 * 64 + 58 + i] = 0x11; }
                File.WriteAllBytes(run.Card, card);
                Assert.Equal("客户密码校验失败！", ReadThroughShell()["message"]);
                // Resets the user so later tests don't run as ZHJ.
                GlobalClass.User = null;
            }
        }

        [Fact]
        public void A_4428_read_without_the_reader_library_says_the_library_is_missing()
        {
            // No card image and no 4428 library in ICService, so the read fails before reaching a
            // card.
            using (new CardReaderRun(IcReader.Replace("明华M1-U010&", "明华奥汉(4428)&")))
            {
                ConnectShell();
                CardResultDataModel read = Util.GetICCardData("ReadCard");
                Assert.Equal("-1", read.RetCode);
                Assert.StartsWith("请检查您的目录下", read.Message);
            }
        }

        [Fact]
        public void A_mingtai_write_of_a_letter_outside_a_to_e_is_refused()
        {
            using (new CardReaderRun(IcReader.Replace("明华M1-U010&", "明泰接触式&")))
            {
                ConnectShell();
                // The write data contains F, which is outside the allowed 1-9 and a-e, so it is
                // refused.
                Assert.Equal("写卡失败,卡号数据不符合写入规则，规则为(1-9或a-e)！", Util.GetICCardData("WriteCard", "12F3").Message);
            }
        }
    }
}
