/*
 * Runs the scan-and-send path of page 1 for several scale types and checks what each produces:
 * requests on the sync server, PLU text files, a per-scale copy and an XML item file.
 * ScanAndTransfer answers the IP-choice dialog with Yes and polls the private btrans flag until it
 * drops. The last test clicks Transfer twice against a slow server and checks that only one
 * request goes out.
 */
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using veltaren;
using Xunit;

namespace KPos.Tests.Veltaren
{
    /// <summary>Job 4: transfer to the 1880 scale server, and PLU files for two other scale types.</summary>
    public class TransferTests
    {
        /// <summary>
        /// {types} takes one or more type keys joined by "|". The [outfile] section names the PLU
        /// file each type writes.
        /// </summary>
        const string Ini = "[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\nBalanceTypeList={types}\n[outfile]\n0104=plu0104.txt\n1001=plu1001.txt\n";

        public static void ScanAndTransfer(Ui ui)
        {
            ui.Click(ui.Form.page1, "btnScan");
            // Set before the click, so the dialog-closing thread answers the IP-choice form as
            // soon as it opens.
            ui.OnDialog = f => { if (f is Km_ChooseIPForm) { f.DialogResult = DialogResult.Yes; return true; } return false; };
            ui.Click(ui.Form.page1, "btnTranfer");
            // btrans is read through reflection on the UI thread every 200 ms, for at most 30 s;
            // another 500 ms pass before the scenario returns.
            ui.WaitFor(() => !Ui.F<bool>(ui.Form.page1, "btrans"), 30000);
            Thread.Sleep(500);
        }

        public static void ScanAndExport(Ui ui)
        {
            ui.Click(ui.Form.page1, "btnScan");
            ui.Click(ui.Form.page1, "btnExport");
        }

        [Fact]
        public void ScaleServerReceivesTheItemsAndPluFilesAreWritten()
        {
            using (var run = new VeltRun(Ini.Replace("{types}", "1880:智能识别秤")))
            {
                File.WriteAllText(Path.Combine(run.Dir, "intelligence.ini"), "[CONFIG]\r\nurl=" + run.Url + "\r\n");
                run.Run(ScanAndTransfer);
                string sync = run.Get("/_test/sync");
                // The same item appears as 1250 here and as 12.5 in the tab-separated file checked
                // below.
                Assert.Contains("\"plu_code\": \"1001\", \"name\": \"苹果\", \"price\": 1250", sync);
                Assert.Contains("\"plu_code\": \"2001\"", sync);

                // Rewrites balance.ini between runs, with CRLF line ends, switching the types to
                // 0104 and 1001 for the second run.
                File.WriteAllText(Path.Combine(run.Dir, "balance.ini"), Ini.Replace("{url}", run.Url).Replace("{types}", "0104:托利多bPlus|1001:友声TM(JB)").Replace("\n", "\r\n"));
                var r = run.Run(ScanAndExport);
                Assert.Contains("导出完成", r["messages"]);
                // Both PLU files are read as UTF-8 so the item names can be matched.
                string bplus = File.ReadAllText(Path.Combine(run.Dir, "plu0104.txt"), Encoding.UTF8);
                string ys = File.ReadAllText(Path.Combine(run.Dir, "plu1001.txt"), Encoding.UTF8);
                Assert.Contains("苹果", bplus);
                Assert.Contains("面包", bplus);
                // Fields are tab-separated; the empty fourth field and the trailing tab are part
                // of the match.
                Assert.Contains("PLU\t1001\t1001\t\t苹果\t12.5\t", ys);
            }
        }

        [Fact]
        public void BcomCopiesEachScalesOwnPluFile()
        {
            using (var run = new VeltRun(Ini.Replace("{types}", "0103:托利多Acs-JJ(bCom)") + "0103=plu0103.txt\n"))
            {
                // One scale in section [1], marked Choose=1.
                File.WriteAllText(Path.Combine(run.Dir, "ScaleAddress0103.ini"), "[CONFIG]\r\nTHREADNUM=1\r\n[1]\r\nIP=127.0.0.1\r\nPORT=3001\r\nChoose=1\r\n");
                File.WriteAllText(Path.Combine(run.Dir, "plu0103.txt"), "old");
                Directory.CreateDirectory(Path.Combine(run.Dir, "c:")); // the per-scale file is c:\output{n}.txt
                run.Run(ScanAndTransfer);
                // The copy for scale 1 must hold the scanned items.
                Assert.Contains("苹果", run.File_("Acs-JJ-PLU1.txt"));
            }
        }

        [Fact]
        public void BplusNewItemFileStaysWellFormedWithAnAmpersandInAName()
        {
            // Renames one item so its name holds a bare ampersand before the server serves it.
            string data = VeltRun.Items.Replace("\"苹果\"", "\"鱼&虾\"");
            using (var run = new VeltRun(Ini.Replace("{types}", "0105:托利多bPlus(新)"), data))
            {
                File.WriteAllText(Path.Combine(run.Dir, "address_all0105.ini"), "[CONFIG]\r\nTHREADNUM=1\r\n[1]\r\nIP=127.0.0.9\r\nPORT=3001\r\nNAME=1\r\n");
                File.WriteAllText(Path.Combine(run.Dir, "Transscale0105.ini"), "");
                run.Run(ScanAndTransfer);
                // XDocument.Load throws on an unescaped ampersand, so loading at all shows the
                // name was escaped; Value gives it back as "&".
                var item = System.Xml.Linq.XDocument.Load(Path.Combine(run.Dir, "bPlusNew", "Item1.xml"));
                Assert.Contains("鱼&虾", item.Root.Value);
            }
        }

        // A second click on Transfer while a transfer runs starts no second one; the grid stays read-only meanwhile.
        public static void TransferTwice(Ui ui)
        {
            var p1 = ui.Form.page1;
            ui.Click(p1, "btnScan");
            ui.OnDialog = f => { if (f is Km_ChooseIPForm) { f.DialogResult = DialogResult.Yes; return true; } return false; };
            ui.Click(p1, "btnTranfer");
            // Read between the two clicks, while the first transfer is still waiting on the slow
            // server.
            ui.Put("readonly", ui.Get(() => Ui.F<DataGridView>(p1, "dgv_item").ReadOnly));
            ui.Click(p1, "btnTranfer");
            ui.WaitFor(() => !Ui.F<bool>(p1, "btrans"), 30000);
            // The 3 s pause gives a second transfer, if one had started, time to reach the server.
            Thread.Sleep(3000);
        }

        [Fact]
        public void SecondClickDuringATransferStartsNoSecondOne()
        {
            // Each request waits 2 s before its empty answer, which keeps the first transfer
            // running across the second click.
            using (var scale = new KPos.Tests.Midevel.LocalHttp((path, body) => { Thread.Sleep(2000); return ""; }))
            using (var run = new VeltRun(Ini.Replace("{types}", "1880:智能识别秤")))
            {
                File.WriteAllText(Path.Combine(run.Dir, "intelligence.ini"), "[CONFIG]\r\nurl=" + scale.Url + "\r\n");
                Assert.Equal("True", run.Run(TransferTwice)["readonly"]);
                // Exactly one request may reach the scale server.
                Assert.Single(scale.Requests);
            }
        }
    }
}
