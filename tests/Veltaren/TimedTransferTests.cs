using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using veltaren;
using Xunit;

namespace KPos.Tests.Veltaren
{
    /// <summary>Job 6: with AutoTrans on, Page2 starts Page1's timer, which scans and transfers by itself.</summary>
    public class TimedTransferTests
    {
        public static void Wait(Ui ui)
        {
            string sync = "[]";
            using (var c = new WebClient { Encoding = Encoding.UTF8 })
                for (int i = 0; i < 60 && sync == "[]"; i++) { Thread.Sleep(500); sync = c.DownloadString(Km_BalanceParm.WebUrl + "/_test/sync"); }
            ui.Put("timer", ui.Get(() => Ui.F<System.Windows.Forms.Timer>(ui.Form.page1, "timerTrans").Enabled));
            ui.Put("rows", ui.Get(() => ui.Form.page1.dtItem.Rows.Count));
        }

        [Fact]
        public void TimerScansAndTransfersWithoutAClick()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\nAutoTrans=1\nTransInterval=2\nBalanceTypeList=1880:智能识别秤\n"))
            {
                File.WriteAllText(Path.Combine(run.Dir, "intelligence.ini"), "[CONFIG]\r\nurl=" + run.Url + "\r\n");
                var r = run.Run(Wait);
                Assert.Equal("True", r["timer"]);
                // Three rows: the three items of branch 01 in VeltRun.Items.
                Assert.Equal("3", r["rows"]);
                // sale_price 6.8 arrives as 680, in hundredths.
                Assert.Contains("\"plu_code\": \"1002\", \"name\": \"香蕉\", \"price\": 680", run.Get("/_test/sync"));
            }
        }
    }
}
