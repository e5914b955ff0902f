using System;
using K.CardDeviceService.Tools;
using K.Core.Common;
using K.Model.Responses;
using Xunit;

namespace KPos.Tests.Card
{
    /// <summary>Job 4: km_readcard refuses a request whose check string is missing, stale or foreign.</summary>
    public class CardCheckTests
    {
        [Fact]
        public void Missing_stale_or_foreign_checks_are_refused_by_CheckValid()
        {
            using (var run = new CardReaderRun(CardIssueTests.IcReader, CardReaderRun.BlankCard(4)))
            {
                GlobalClass.User = null;
                // With an empty card password, CscPwd succeeds against the blank card key.
                GlobalClass.Config = new ConfigModel { Pos_Card_Pwd = "" };
                Assert.True(Util.CheckService(true));
                Assert.Equal("0", Util.GetICCardData("CscPwd").RetCode);

                // The check string is the ERP, "2022@" and the local time, encrypted. secondsAgo
                // backdates it.
                string At(string erp, int secondsAgo) => Util.GetEncString3(erp + "2022@" + DateTime.Now.AddSeconds(-secondsAgo).ToString("yyyy-MM-dd HH:mm:ss"));
                Assert.Equal("无效的请求！", CardSetupTests.Post<CardResultDataModel>(run, "CscPwd", check: "").Message);
                // 90 seconds old is refused while 30 seconds passes, so the allowed age lies
                // between the two.
                Assert.Equal("无效的请求,请求已超时！", CardSetupTests.Post<CardResultDataModel>(run, "CscPwd", check: At("ADV10", 90)).Message);
                // Fresh, but "ZHJ" differs from the ErpVersion ADV10 sent with the post, so
                // verification fails.
                Assert.Equal("验签失败！", CardSetupTests.Post<CardResultDataModel>(run, "CscPwd", check: At("ZHJ", 0)).Message);
                Assert.Equal("无效的请求格式！", CardSetupTests.Post<CardResultDataModel>(run, "CscPwd", check: "not-a-check").Message);
                Assert.Equal("0", CardSetupTests.Post<CardResultDataModel>(run, "CscPwd", check: At("ADV10", 30)).RetCode);
            }
        }
    }
}
