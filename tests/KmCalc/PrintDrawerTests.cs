/*
 * Exercises the till's printing and drawer paths through KmHost, plus two calls made straight on
 * the library's static classes. The print test links two Pty devices into the till's folder: COM5
 * streams a stable 640 g frame and COM2 captures the ticket. The drawer test chooses a scale type
 * whose device folder is taken from POS_AD_DIR and checks the file the till writes there. The
 * label-code test changes static BarPrintJob settings and puts them back afterwards.
 */
using System.IO;
using System.Text;
using Km_CalculateWeightScale.AIScale20;
using Km_CalculateWeightScale.AIScale20.UcEditItem;
using Km_CalculateWeightScale.BarcodePrint;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.KmCalc
{
    /// <summary>Job 2: the till prints through the scale's printer and opens the drawer through the scale.</summary>
    public class PrintDrawerTests
    {
        [Fact]
        public void ScalePrintsTicketOnItsPrinterPortAndOpensDrawer()
        {
            using (var pty = new Pty())
            using (var printer = new Pty())
            using (var host = new KmHost(WeighTests.SerialIni + "[AIScale]\nproductcode=NONE\n", dir => { pty.LinkAs(dir, "COM5"); printer.LinkAs(dir, "COM2"); }))
            using (new WeighTests.Streaming(pty, WeighTests.Frame(true, "+0000640")))
            {
                // The weight label must read "0.640 kg" before printing, so that the ticket
                // carries this weight and not an earlier reading.
                Assert.True(ServiceRun.WaitFor(() => host.Ui(() => host.Host.Controls.Find("lbWeight", false)[0].Text) == "0.640 kg", 10000));
                // BeginInvoke leaves the test thread free while the click handler runs. Click
                // itself goes through Invoke and would block until printing ended, so the printer
                // side could not be read meanwhile.
                host.Host.BeginInvoke(new System.Action(() => host.Click("打印")));
                string ticket = Encoding.GetEncoding("GB2312").GetString(printer.ReadAll(5000, 500));
                Assert.StartsWith("0.640 kg\r\n", ticket);
                // After the weight line, the rest of the ticket is 128 spaces (32 × 4) and nothing
                // else.
                Assert.Equal(new string(' ', 32 * 4), ticket.Substring("0.640 kg\r\n".Length));
            }
            // A scale with a drawer (LongFei ACS_CS through its vendor library, whose device
            // folder is POS_AD_DIR).
            string before = System.Environment.GetEnvironmentVariable("POS_AD_DIR");
            // POS_AD_DIR is process-wide and the prepare callback overwrites it, so finally
            // restores the earlier value even when an assertion fails.
            try
            {
                using (var host = new KmHost("[Scale]\nScaleType=LongFei_ACS_CS\nWeighPort=COM3\nBaudRate=9600\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n",
                    dir => { System.Environment.SetEnvironmentVariable("POS_AD_DIR", dir); File.WriteAllText(Path.Combine(dir, "pan"), "0.000 1"); }))
                {
                    host.Click("钱箱");
                    // The drawer file is looked for in host.Dir because the prepare callback
                    // pointed POS_AD_DIR at that same folder.
                    Assert.True(ServiceRun.WaitFor(() => File.Exists(Path.Combine(host.Dir, "drawer")), 5000));
                    Assert.Equal("open", File.ReadAllText(Path.Combine(host.Dir, "drawer")).Trim());
                }
            }
            finally { System.Environment.SetEnvironmentVariable("POS_AD_DIR", before); }
        }

        [Fact]
        public void LabelPrintWithNoScaleChosenIsReportedAsNotDone()
        {
            // No KmHost runs in this test, so the static scale list is still null and no scale has
            // been chosen.
            Assert.Null(Km_CalculateWeightScale.weightCalculateFactory.scales);
            Km_CalculateWeightScale.weightCalculateFactory.ScalePrintInfo("", null, null, "0.640 kg", null, out string message);
            Assert.NotEmpty(message);
        }

        [Fact]
        public void AmountTooLongForTheLabelCodeGivesTheItemNumber()
        {
            // FleshNo, BarType and PointCount are static and shared by every test, so their values
            // are saved here and restored in finally.
            string[] rule = { BarPrintJob.FleshNo, BarPrintJob.BarType, BarPrintJob.PointCount };
            try
            {
                using (new KmHost("[Scale]\nScaleType=NoSuchScale\n[AIScale]\nproductcode=NONE\n"))
                {
                    // An amount code with two decimals holds at most 999.99.
                    BarPrintJob.FleshNo = "21"; BarPrintJob.BarType = "0"; BarPrintJob.PointCount = "2";
                    var item = new LocalItemInfo { ItemNo = "1001", ItemSubno = "1001", ItemName = "Salmon", UnitName = "kg" };
                    // A price of 1234.56 with a quantity of 1 is above 999.99, so CreatePrint
                    // returns the item number "1001" instead of a label code.
                    Assert.Equal("1001", BarPrintJob.CreatePrint(new OperInfo { OperType = "1", Price = 1234.56, Qnty = 1, WeightConvert = 1 }, item));
                }
            }
            finally { BarPrintJob.FleshNo = rule[0]; BarPrintJob.BarType = rule[1]; BarPrintJob.PointCount = rule[2]; }
        }
    }
}
