/*
 * Checks work the application does on its own timers. With automatic transfer configured, the test
 * clicks nothing and only waits for the scale sync or a PLU file to appear. Another scenario calls
 * two private timer handlers through reflection against a throwaway HTTP server that answers with
 * an empty record list.
 */
using System.IO;
using System.Linq;
using System.Reflection;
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
            // Polls the test server's sync log every 500 ms, for at most 60 tries (30 s), on this
            // thread rather than the UI thread, until the reply is something other than "[]".
            string sync = "[]";
            using (var c = new WebClient { Encoding = Encoding.UTF8 })
                for (int i = 0; i < 60 && sync == "[]"; i++) { Thread.Sleep(500); sync = c.DownloadString(Km_BalanceParm.WebUrl + "/_test/sync"); }
            ui.Put("timer", ui.Get(() => Ui.F<System.Windows.Forms.Timer>(ui.Form.page1, "timerTrans").Enabled));
            ui.Put("rows", ui.Get(() => ui.Form.page1.dtItem.Rows.Count));
        }

        [Fact]
        public void TimerScansAndTransfersWithoutAClick()
        {
            // Only AutoTrans=1, TransInterval=2 and the single listed type set this run apart from
            // the manual ones.
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\nAutoTrans=1\nTransInterval=2\nBalanceTypeList=1880:智能识别秤\n"))
            {
                // Points the 1880 scale server at the run's own server, so the sync lands where
                // /_test/sync reports it.
                File.WriteAllText(Path.Combine(run.Dir, "intelligence.ini"), "[CONFIG]\r\nurl=" + run.Url + "\r\n");
                var r = run.Run(Wait);
                Assert.Equal("True", r["timer"]);
                Assert.Equal("3", r["rows"]);
                // Banana's line must carry plu code, name and price exactly in this form and
                // spacing.
                Assert.Contains("\"plu_code\": \"1002\", \"name\": \"香蕉\", \"price\": 680", run.Get("/_test/sync"));
            }
        }

        public static void XlsFlagReplyWithoutARecord(Ui ui)
        {
            using (var server = new KPos.Tests.Midevel.LocalHttp((path, body) => path.Contains("getWeighDataByMerchanIdAndBranchId") ? "<?xml version=\"1.0\" encoding=\"utf-8\"?><ArrayOfSendScaleEntity></ArrayOfSendScaleEntity>" : "ok"))
            {
                // These statics are set inside the child process, so they last only for this run.
                // They switch both timer paths on and send their requests to the local server.
                Km_BalanceParm.VsersionSet = "BALANCETOOLDIR:XLS"; Km_BalanceParm.WebUrl = server.Url; Km_BalanceParm.merchanId = "m1"; Km_BalanceParm.DWT_Trans = "1"; Km_BalanceParm.GD_Trans = "1";
                foreach (var timer in new[] { "Timer_dwt", "Timer_gd" })
                    ui.Put(timer, ui.Get(() => typeof(Km_BalanceForm_Page1).GetMethod(timer, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ui.Form.page1, new object[] { 2000 })));
                // Counts the calls that create the flag record; 2 means each timer made one after
                // the empty reply.
                ui.Put("created", server.Requests.Count(r => r.Path.Contains("editWeihtLastRunTime")));
            }
        }

        [Fact]
        public void XlsTimerCreatesTheFlagRecordWhenTheReplyHasNone()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
            {
                var r = run.Run(XlsFlagReplyWithoutARecord);
                Assert.Equal("0", r["Timer_dwt"]);
                Assert.Equal("0", r["Timer_gd"]);
                Assert.Equal("2", r["created"]);
            }
        }

        public static void WaitForPluFile(Ui ui)
        {
            // The file name is relative, so it is looked for in the process's working folder, for
            // at most 30 s.
            for (int i = 0; i < 60 && !File.Exists("1901plu.txt"); i++) Thread.Sleep(500);
            ui.Put("plu", File.Exists("1901plu.txt"));
        }

        [Fact]
        public void TimerTransfersTheSecondThirdPartyScaleType()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\nAutoTrans=1\nTransInterval=2\nBalanceTypeList=1901:辉宏-HR0015\nhuihscalelist=1\n"))
            {
                // One scale section with name, IP and port, so type 1901 has an address to
                // transfer to.
                File.WriteAllText(Path.Combine(run.Dir, "ScaleAddress1901.ini"), "[1]\r\nNAME=1号秤\r\nIP=127.0.0.1\r\nPORT=3001\r\n");
                Assert.Equal("True", run.Run(WaitForPluFile)["plu"]);
            }
        }
    }
}
