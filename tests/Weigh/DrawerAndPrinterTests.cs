/*
 * Opens several scale drivers through WeighServiceImpl and checks their cash-drawer and print
 * paths against simulated devices. These are a connector helper that counts drawer openings,
 * pseudo-terminals linked as COM ports, and plain files in a folder named by POS_AD_DIR.
 */
using System;
using System.IO;
using System.Text;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.Weigh
{
    /// <summary>Job: the cash drawer and the printer of PC scales, through WeighServiceImpl.</summary>
    public class DrawerAndPrinterTests
    {
        [Fact]
        public void Cash_drawer_opens_through_the_DiBal_service_and_the_Elanda_drawer_port()
        {
            using (var dibal = new DiBalConnector())
            {
                var weigh = Scale.Service();
                // This driver gets no port parameter; it talks to the connector started above.
                weigh.Open("DiBalCS1105", null);
                weigh.OpenCashDrawer();
                Assert.Equal(1, dibal.DrawerOpened);
            }

            // The Elanda drawer port is fixed at COM2 115200 (relative to the working folder);
            // the scale itself is on another port.
            var dir = Scale.TempDir();
            var cwd = Environment.CurrentDirectory;
            // Two pseudo-terminals linked inside dir: COM5 for the scale and COM2 for the drawer.
            using (var scale = new Pty().LinkAs(dir, "COM5"))
            using (var drawer = new Pty().LinkAs(dir, "COM2"))
            {
                try
                {
                    Environment.CurrentDirectory = dir;
                    var weigh = Scale.Service();
                    weigh.Open("Elanda_PC100", Scale.Port(Path.Combine(dir, "COM5")));
                    weigh.OpenCashDrawer();
                    // Waits up to 5 s for the five drawer bytes to arrive on the COM2 side.
                    Assert.Equal(new byte[] { 0x1B, 0x70, 0x00, 0x3C, 0xFF }, drawer.ReadAll(5000, 300));
                    weigh.Close();
                }
                finally { Environment.CurrentDirectory = cwd; }
            }
        }

        [Fact]
        public void The_DiBal_scale_keeps_reading_weight_after_a_print_with_one_print_parameter()
        {
            // A gross of 1250 reads back below as 1.25, a factor of 1000.
            using (new DiBalConnector { Gross = 1250 })
            {
                var scale = new K.WeighService.DiBalCS1105();
                scale.Open();
                // Only one print parameter is passed; the weight must still read afterwards.
                scale.ScalePrintInfo(null, null, "合计 12.50", new[] { "24" }, out _);
                Assert.Equal(1.25m, scale.ReadWeight().Weight);
            }
        }

        [Fact]
        public void A_pos_ad_scale_reads_weight_prints_receipt_lines_and_opens_its_drawer()
        {
            var dir = Scale.TempDir();
            // Set for the whole test process and not cleared afterwards.
            Environment.SetEnvironmentVariable("POS_AD_DIR", dir);
            // "1.250 1" reads back as weight 1.25, stable, tare 0.
            File.WriteAllText(Path.Combine(dir, "pan"), "1.250 1");
            var weigh = Scale.Service();
            weigh.Open("LongFei_ACS_CS", null);
            var r = weigh.ReadWeight();
            Assert.Equal((1.25m, true, 0m), (r.Weight, r.IsStable, r.TareWeight));

            var receipt = "[{\"isBmp\":false,\"content\":\"苹果 1.250kg\"},{\"isBmp\":false,\"content\":\"\\r\\n\"},"
                        + "{\"isBmp\":true,\"content\":\"logo\"},{\"isBmp\":false,\"content\":\"合计 12.50\"}]";
            // Text entries reach the paper in order, with the "\r\n" entry as the line break; the
            // bitmap entry adds no text.
            weigh.Print(Encoding.UTF8.GetBytes(receipt));
            Assert.Equal("苹果 1.250kg\r\n合计 12.50", File.ReadAllText(Path.Combine(dir, "paper")));

            weigh.OpenCashDrawer();
            // Opening the drawer writes "open" and a newline to the drawer file.
            Assert.Equal("open\n", File.ReadAllText(Path.Combine(dir, "drawer")));
            weigh.Close();
        }
    }
}
