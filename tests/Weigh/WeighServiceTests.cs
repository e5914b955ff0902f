/*
 * Tests drive the weigh service as the shell would: open a model by name, read weights, send zero
 * and tare, and close. Serial models talk to pseudo-terminals linked under COM names in a temp
 * directory. TCP models talk to the DiBalConnector or TaiHangService fakes on their fixed local
 * ports. Each test checks the reading's weight, stability and tare, and also what the scale
 * received, whether bytes on the port or the fake's Requests list.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.Weigh
{
    /// <summary>Jobs of K.WeighService through WeighServiceImpl, as the shell calls it.</summary>
    public class WeighServiceTests
    {
        [Fact]
        public void Device_types_list_every_model_and_a_model_gives_its_default_port_settings()
        {
            var weigh = Scale.Service();
            var types = weigh.GetDeviceTypes();
            // Counting distinct ScaleNo values proves 65 separate models. The next assertion
            // requires the list to come back already sorted by ScaleName.
            Assert.Equal(65, types.Select(t => t.ScaleNo).Distinct().Count());
            Assert.Equal(types.Select(t => t.ScaleName).OrderBy(n => n), types.Select(t => t.ScaleName));
            Assert.Contains(types, t => t.ScaleNo == "TaiHang_ASC_L_Pos");

            var viva = weigh.GetDeviceDefArgs("VivaScale");
            // Fields are compared in the order Com, BaudRate, DataBits, StopBits, Parity.
            // VivaScale and DiBalCS1105 differ in data bits and parity, so a model falling back to
            // one shared default would fail here.
            Assert.Equal(new[] { "COM1", "9600", "7", "1", "1" }, new[] { viva.Com, viva.BaudRate, viva.DataBits, viva.StopBits, viva.Parity });
            var dibal = weigh.GetDeviceDefArgs("DiBalCS1105");
            Assert.Equal(new[] { "COM1", "9600", "8", "1", "0" }, new[] { dibal.Com, dibal.BaudRate, dibal.DataBits, dibal.StopBits, dibal.Parity });
            // An unknown model name gives null rather than an exception.
            Assert.Null(weigh.GetDeviceDefArgs("NoSuchScale"));
        }

        [Fact]
        public void Serial_scales_read_stable_and_unstable_weight_from_their_frames()
        {
            var dir = Scale.TempDir();
            using (var aclas = new Pty().LinkAs(dir, "COM2"))
            using (var viva = new Pty().LinkAs(dir, "COM3"))
            {
                var w1 = Scale.Service();
                w1.Open("Aclas_TSX_615", Scale.Port(Path.Combine(dir, "COM2")));
                // One stable and one unstable frame are read in turn, so the stability flag is
                // checked both ways and not just defaulted.
                var r = Scale.Read(w1, aclas, Scale.Aclas("1.250", true));
                Assert.Equal((1.25m, true), (r.Weight, r.IsStable));
                r = Scale.Read(w1, aclas, Scale.Aclas("0.730", false));
                Assert.Equal((0.73m, false), (r.Weight, r.IsStable));
                w1.Close();

                var w2 = Scale.Service();
                // The port gets the same "7" and "1" that the VivaScale defaults list in the first
                // test.
                w2.Open("VivaScale", Scale.Port(Path.Combine(dir, "COM3"), "7", "1"));
                // Opening a VivaScale must write this request by itself, before any frame is fed.
                // That is why the check comes first.
                Assert.Equal(new byte[] { 0x04, 0x02, 0x31, 0x30, 0x03 }, viva.ReadAll(3000, 300));
                // Five digits are read as grams: "02340" is 2340 g, which gives 2.34.
                r = Scale.Read(w2, viva, Scale.Viva("02340", false));
                Assert.Equal((2.34m, false), (r.Weight, r.IsStable));
                r = Scale.Read(w2, viva, Scale.Viva("01250", true));
                Assert.Equal((1.25m, true), (r.Weight, r.IsStable));
                w2.Close();
            }
        }

        [Fact]
        public void KaiShi_reports_a_weight_that_changes_after_equal_readings_as_not_stable()
        {
            // Grams are right-aligned in seven characters, then ten spaces and CRLF. For example,
            // "1000" becomes "   1000" plus ten spaces, 19 bytes in all, and reads as 1.0.
            byte[] Frame(string grams) => Encoding.ASCII.GetBytes(grams.PadLeft(7) + new string(' ', 10) + "\r\n");
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("KaiShiAcsAB", Scale.Port(Path.Combine(dir, "COM2")));
                var r = Scale.Read(weigh, device, Frame("1000"));
                // Six equal frames in a row give a stable 1.0. A different value right after them
                // must read as unstable.
                for (int i = 0; i < 5; i++) r = Scale.Read(weigh, device, Frame("1000"));
                Assert.Equal((1.0m, true), (r.Weight, r.IsStable));
                r = Scale.Read(weigh, device, Frame("1500"));
                Assert.Equal((1.5m, false), (r.Weight, r.IsStable));
                weigh.Close();
            }
        }

        [Fact]
        public void Tcp_scales_read_weight_stability_and_tare_from_their_services()
        {
            // Net is 1350 - 0 - 100 = 1250 g, so the connector answers #WD# with "#1#1250#1#100#".
            // That reads as 1.25, stable, tare 0.1.
            using (var dibal = new DiBalConnector { Gross = 1350, Tare = 100 })
            {
                var weigh = Scale.Service();
                weigh.Open("DiBalCS1105", null);
                var r = weigh.ReadWeight();
                Assert.Equal((1.25m, true, 0.1m), (r.Weight, r.IsStable, r.TareWeight));
                dibal.Stable = false;
                Assert.False(weigh.ReadWeight().IsStable);
                weigh.Close();
                // The exact list pins the protocol: #I# is sent on open, one #WD# per ReadWeight,
                // and #C# on close. Nothing else may be sent.
                Assert.Equal(new[] { "#I#", "#WD#", "#WD#", "#C#" }, dibal.Requests());
            }
            // Net is 2000 - 250 = 1750 g. The '0' reply then carries 1.750 as net, stability 0 and
            // 0.250 as tare.
            using (var taihang = new TaiHangService { Gross = 2000, Tare = 250, Stable = false })
            {
                var weigh = Scale.Service();
                weigh.Open("TaiHang_ASC_L_Pos", null);
                var r = Scale.ReadUntil(weigh, 1.75m);
                Assert.Equal((1.75m, false, 0.25m), (r.Weight, r.IsStable, r.TareWeight));
                weigh.Close();
            }
        }

        [Fact]
        public void DiBal_joins_a_reply_sent_in_two_segments_and_gives_up_on_a_connector_that_does_not_answer()
        {
            // With SplitPause 10, every reply arrives as two halves 10 ms apart. For example,
            // "#1#1250#1#100#" comes as 7 bytes and then 7 bytes, so the driver must join them
            // before parsing.
            using (var dibal = new DiBalConnector { Gross = 1350, Tare = 100, SplitPause = 10 })
            {
                var weigh = Scale.Service();
                weigh.Open("DiBalCS1105", null);
                var r = weigh.ReadWeight();
                Assert.Equal((1.25m, true, 0.1m), (r.Weight, r.IsStable, r.TareWeight));
                // Silent makes the connector still record requests but never answer.
                dibal.Silent = true;
                // The read runs on a background thread so that a hang fails the Join(5000)
                // assertion instead of blocking the test run.
                var read = new Thread(() => r = weigh.ReadWeight()) { IsBackground = true };
                read.Start();
                Assert.True(read.Join(5000));
                // With no answer, the read must return and repeat the last good reading.
                Assert.Equal((1.25m, true, 0.1m), (r.Weight, r.IsStable, r.TareWeight));
            }
        }

        [Fact]
        public void Opening_on_a_missing_port_reports_no_scale_and_a_later_open_can_succeed()
        {
            var dir = Scale.TempDir();
            var weigh = Scale.Service();
            // COM9 does not exist yet, so the open finds no scale and ReadWeight gives null.
            weigh.Open("Aclas_TSX_615", Scale.Port(Path.Combine(dir, "COM9")));
            Assert.Null(weigh.ReadWeight());

            using (var device = new Pty().LinkAs(dir, "COM9"))
            {
                // The same service instance is opened again once the port exists, and it must now
                // read normally.
                weigh.Open("Aclas_TSX_615", Scale.Port(Path.Combine(dir, "COM9")));
                Assert.Equal(1.25m, Scale.Read(weigh, device, Scale.Aclas("1.250", true)).Weight);
                weigh.Close();
            }
        }

        [Fact]
        public void A_second_open_of_an_open_serial_scale_keeps_reading_its_port()
        {
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                // Both Aclas drivers are used directly, without the service. Open is called twice,
                // and the second call must not cut the driver off from the port.
                foreach (var scale in new K.WeighService.CalculateWeight[] { new K.WeighService.AclasOs2X(), new K.WeighService.AclasTsx615() })
                {
                    scale.ScaleInit(Scale.Port(Path.Combine(dir, "COM2")));
                    scale.Open();
                    scale.Open();
                    device.Write(Scale.Aclas("1.250", true));
                    // The pause gives the written frame time to reach the driver before ReadWeight
                    // is called.
                    Thread.Sleep(150);
                    Assert.Equal(1.25m, scale.ReadWeight().Weight);
                    scale.Close();
                }
            }
        }

        [Fact]
        public void GL_A622_sends_its_packets_with_the_checksum_and_reads_any_status_byte()
        {
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("GL_A622", Scale.Port(Path.Combine(dir, "COM2")));
                // Opening GL_A622 must write this packet by itself, before anything is fed.
                Assert.Equal(new byte[] { 0x3C, 0x59, 0x50, 0x3E, 0x09 }, device.ReadAll(3000, 300));
                var r = Scale.Read(weigh, device, new byte[] { 0x55, 0xAA, 0x82, 0x02, 0x2A, 0x00, 0x00, 0x04, 0xE2, 0xBE });
                Assert.Equal((1.25m, true), (r.Weight, r.IsStable));
                // Receiving a weight packet makes the driver write this reply.
                Assert.Equal(new byte[] { 0x55, 0xAA, 0x02, 0x67, 0x9A }, device.ReadAll(3000, 300));
                weigh.SendZero();
                Assert.Equal(new byte[] { 0x55, 0xAA, 0x02, 0x04, 0xF9 }, device.ReadAll(3000, 300));
                weigh.SendTare("0.100");
                Assert.Equal(new byte[] { 0x55, 0xAA, 0x02, 0x03, 0xFE }, device.ReadAll(3000, 300));
                weigh.Close();
            }
        }

        [Fact]
        public void A_pos_ad_scale_reads_its_weight_under_a_comma_decimal_culture()
        {
            var dir = Scale.TempDir();
            // POS_AD_DIR points WintecAnyPos at the temp directory. There, "pan" holds the weight
            // followed by a stability flag.
            Environment.SetEnvironmentVariable("POS_AD_DIR", dir);
            File.WriteAllText(Path.Combine(dir, "pan"), "1.250 1");
            // The thread culture is saved here and restored in finally, so the de-DE setting does
            // not leak into later tests on this thread.
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Under de-DE the dot is a group separator, so a culture-aware parse would read
                // "1.250" as 1250. The expected 1.25 therefore requires invariant parsing.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                var weigh = Scale.Service();
                weigh.Open("WintecAnyPos", null);
                var r = weigh.ReadWeight();
                Assert.Equal((1.25m, true), (r.Weight, r.IsStable));
                weigh.Close();
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void Zero_and_tare_commands_reach_the_scale()
        {
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("Aclas_TSX_615", Scale.Port(Path.Combine(dir, "COM2")));
                weigh.SendZero();
                Assert.Equal(new byte[] { 0x3C, 0x5A, 0x4B, 0x3E, 0x09 }, device.ReadAll(3000, 300));
                weigh.SendTare("0.100");
                Assert.Equal(new byte[] { 0x3C, 0x54, 0x4B, 0x3E, 0x09 }, device.ReadAll(3000, 300));
                weigh.Close();
            }
            // The DiBal sequence runs as follows. #WZ# sets Zero to 400 and Tare to 0, then Gross
            // becomes 1500. "0.100" goes out as #TS#100# and sets Tare to 100, while "0.000" sends
            // nothing at all. Net is then 1500 - 400 - 100 = 1000 g, so the reading is 1.0 with
            // tare 0.1.
            using (var dibal = new DiBalConnector { Gross = 400 })
            {
                var weigh = Scale.Service();
                weigh.Open("DiBalCS1105", null);
                weigh.SendZero();
                dibal.Gross = 1500;
                weigh.SendTare("0.100");
                weigh.SendTare("0.000");
                var r = weigh.ReadWeight();
                Assert.Equal((1.0m, 0.1m), (r.Weight, r.TareWeight));
                Assert.Equal(new[] { "#I#", "#WZ#", "#TS#100#", "#WD#" }, dibal.Requests());
            }
        }
    }
}
