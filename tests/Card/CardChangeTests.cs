/*
 * Tests the migration read of another vendor's card. A ChangeCsc* block appended to the IC reader
 * settings tells km_readcard which sector, key and vendor name to use, and CardReaderRun places a
 * hand-built card image on the simulated reader. Util.CheckService must succeed before
 * Util.GetChangeICCardData can send ChangeReadCard or ChangeExitCard. The last test calls
 * DealChangePW in-process, with no reader running.
 */
using System.Text;
using EvneTro;
using K.CardDeviceService.Tools;
using K.Core.Common;
using K.Model.Responses;
using Xunit;

namespace KPos.Tests.Card
{
    /// <summary>Job 5: another vendor's card (嬴通 layout on a 明华M1-U010 reader) is read for migration.</summary>
    public class CardChangeTests
    {
        /// <summary>
        /// ChangeCscM1sector=1 points the read at bytes 64..127 of the image, which is where
        /// VendorCard puts its data; ChangePassWordSet is the ASCII key the card's trailer must
        /// carry.
        /// </summary>
        const string Vendor = "ChangeCscSup=明华M1-U010&\r\nChangeCscCom=USB\r\nChangeCscM1sector=1\r\nChangePosName=嬴通\r\nChangePassWordSet=yt8888\r\n";

        /// <summary>
        /// Sector s starts at s*64 and block b at b*16, so block 7 (the trailer of sector 1) starts
        /// at 112. Key A fills bytes 112..117 and key B bytes 122..127, while the access bytes that
        /// BlankCard set in between are left alone.
        /// </summary>
        static byte[] VendorCard(string key)
        {
            byte[] c = CardReaderRun.BlankCard(5);
            Encoding.ASCII.GetBytes("6222000011112222").CopyTo(c, 64);   // sector 1, block 4: card number
            // The digits between the markers, 12345, are cents, so the read reports 123.45.
            Encoding.ASCII.GetBytes("A12345B").CopyTo(c, 96);            // block 6: balance in cents between markers
            Encoding.ASCII.GetBytes(key).CopyTo(c, 112);                 // trailer key A
            Encoding.ASCII.GetBytes(key).CopyTo(c, 122);                 // and key B
            return c;
        }

        [Fact]
        public void The_other_vendors_card_number_and_balance_with_cents_are_read()
        {
            using (var run = new CardReaderRun(CardIssueTests.IcReader + Vendor, VendorCard("yt8888")))
            {
                // Clears any user that another test left set, such as the ZHJ user in
                // CardIssueTests.
                GlobalClass.User = null;
                Assert.True(Util.CheckService(true));
                ChangeCardResultDataModel read = Util.GetChangeICCardData("ChangeReadCard");
                Assert.Equal(new[] { "0", "6222000011112222", "123.45", "嬴通" }, new[] { read.RetCode, read.ChangeCardNo, read.ChangeCardAmt, read.ChangePosName });
                Assert.Equal("读卡器关闭成功！", Util.GetChangeICCardData("ChangeExitCard").Message);

                // Rewrites the card file while km_readcard is still running. The new trailer key
                // xx0000 no longer matches ChangePassWordSet, so the next read fails the key A
                // check and returns no card number.
                System.IO.File.WriteAllBytes(run.Card, VendorCard("xx0000"));
                read = Util.GetChangeICCardData("ChangeReadCard");
                Assert.Equal(new[] { "-1", "校验客户密码KeyA失败！", "" }, new[] { read.RetCode, read.Message, read.ChangeCardNo });
            }
        }

        [Fact]
        public void A_taige_card_balance_is_read_from_its_third_block()
        {
            // Serial 7 keeps this image apart from the other tests' cards.
            byte[] card = CardReaderRun.BlankCard(7);
            Encoding.ASCII.GetBytes("8800001234").CopyTo(card, 64);          // block 4: card number
            // Block 6 is the third data block of sector 1 (blocks 4, 5, 6), and here the balance
            // is stored as plain text.
            Encoding.ASCII.GetBytes("123.45").CopyTo(card, 96);              // block 6: balance as text
            // With no ChangePassWordSet, the read can only succeed if km_readcard supplies this
            // vendor's key itself.
            byte[] key = { 0xff, 0xee, 0xdd, 0xff, 0xee, 0xdd };            // 泰格's own key, no ChangePassWordSet
            key.CopyTo(card, 112);
            key.CopyTo(card, 122);
            using (new CardReaderRun(CardIssueTests.IcReader + "ChangeCscSup=明华M1-U010&\r\nChangeCscCom=USB\r\nChangeCscM1sector=1\r\nChangePosName=泰格\r\n", card))
            {
                GlobalClass.User = null;
                Assert.True(Util.CheckService(true));
                ChangeCardResultDataModel read = Util.GetChangeICCardData("ChangeReadCard");
                Assert.Equal(new[] { "0", "8800001234", "123.45" }, new[] { read.RetCode, read.ChangeCardNo, read.ChangeCardAmt });
            }
        }

        [Fact]
        public void A_comma_separated_key_keeps_its_bytes_above_127()
        {
            // Each comma-separated decimal becomes one byte, so 255 must come out as 0xff and not
            // be lost or clipped.
            var parm = new FendaRelParm { ChangePosName = "佳为", ChangePassWordSet = "255,238,221,255,238,221" };
            new FendaRelFun().DealChangePW(parm);
            Assert.Equal(new byte[] { 0xff, 0xee, 0xdd, 0xff, 0xee, 0xdd }, parm.ChangePassWordByte);
        }
    }
}
