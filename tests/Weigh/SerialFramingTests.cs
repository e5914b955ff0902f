/*
 * Feeds raw bytes to serial scale drivers through a pseudo-terminal linked as COM2 and checks the
 * weight each read returns. The focus is bytes that arrive split across two reads, late, or two
 * replies at once. Scale.Read writes the bytes, waits 150 ms and then reads once, so every call is
 * one poll over whatever arrived since the last.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.Weigh
{
    /// <summary>How serial drivers join the lines their scales stream between polls.</summary>
    public class SerialFramingTests
    {
        /// <summary>
        /// Appends CRLF to make one complete line.
        /// </summary>
        static byte[] Line(string text) => Encoding.ASCII.GetBytes(text + "\r\n");

        [Fact]
        public void LinLuo_follows_the_weight_line_by_line_and_joins_a_line_split_across_polls()
        {
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("LinLuoAcs_15", Scale.Port(Path.Combine(dir, "COM2")));
                // Each complete line replaces the last weight: 1.000 then 1.100 read as 1.0 and
                // 1.1.
                Assert.Equal(1.0m, Scale.Read(weigh, device, Line("ST,GS,+  1.000kg,    0.00")).Weight);
                Assert.Equal(1.1m, Scale.Read(weigh, device, Line("ST,GS,+  1.100kg,    0.00")).Weight);

                // One complete stable line plus the start of an unstable one: the read gives 1.2,
                // stable, and "US,GS,+  1" is held back.
                var r = Scale.Read(weigh, device, Encoding.ASCII.GetBytes("ST,GS,+  1.200kg,    0.00\r\nUS,GS,+  1"));
                Assert.Equal((1.2m, true), (r.Weight, r.IsStable));
                // The rest completes "US,GS,+  1.300kg": 1.3, not stable.
                r = Scale.Read(weigh, device, Line(".300kg,    0.00"));
                Assert.Equal((1.3m, false), (r.Weight, r.IsStable));
                weigh.Close();
            }
        }

        [Fact]
        public void LinLuo_keeps_every_decimal_of_a_signed_weight_sent_as_sign_space_digits()
        {
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("LinLuoAcs_15", Scale.Port(Path.Combine(dir, "COM2")));
                // "+ 0001.234" gives 1.234 and "- 0000.125" gives -0.125, with every decimal and
                // the sign kept.
                Assert.Equal(1.234m, Scale.Read(weigh, device, Line("ST,GS,+ 0001.234kg,    0.00")).Weight);
                Assert.Equal(-0.125m, Scale.Read(weigh, device, Line("ST,GS,- 0000.125kg,    0.00")).Weight);
                weigh.Close();
            }
        }

        [Fact]
        public void DaHua_Acs15AB_keeps_its_weight_when_a_poll_is_answered_late()
        {
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("DaHua_Acs15AB", Scale.Port(Path.Combine(dir, "COM2")));
                // A start byte, then the weight text and unit.
                var reply = Encoding.ASCII.GetBytes("\u0002  1.250 KG");
                Assert.Equal(1.25m, Scale.Read(weigh, device, reply).Weight);
                // The scale answers this poll only after the driver's 100 ms wait, so the read is empty.
                new Thread(() => { Thread.Sleep(300); device.Write(reply); }).Start();
                // The empty read keeps the last weight, 1.25, rather than dropping to zero.
                Assert.Equal(1.25m, weigh.ReadWeight().Weight);
                weigh.Close();
            }
        }

        [Fact]
        public void PinShuaShua_keeps_the_last_weight_while_a_frame_is_split_across_polls()
        {
            // A frame here is a start byte, "0S+", the weight, "kg", two spaces and an end byte.
            byte[] Frame(string weight) => Encoding.ASCII.GetBytes("\u00010S+" + weight + "kg  \u0004");
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("PinShuaShuaPC", Scale.Port(Path.Combine(dir, "COM2")));
                Assert.Equal(1.25m, Scale.Read(weigh, device, Frame("01.250")).Weight);
                var next = Frame("01.300");
                // The first seven bytes stop just after "01.", so the driver still reports the
                // earlier 1.25.
                Assert.Equal(1.25m, Scale.Read(weigh, device, next.Take(7).ToArray()).Weight);
                // The remaining bytes finish the frame, and 1.3 replaces the old weight.
                Assert.Equal(1.3m, Scale.Read(weigh, device, next.Skip(7).ToArray()).Weight);
                weigh.Close();
            }
        }

        [Fact]
        public void TScale_reads_the_weight_before_its_unit()
        {
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("TScale", Scale.Port(Path.Combine(dir, "COM2")));
                // 1151.9 is taken from in front of "kg"; the line reads as stable.
                var r = Scale.Read(weigh, device, Line("ST,NT,+    1151.9kg"));
                Assert.Equal((1151.9m, true), (r.Weight, r.IsStable));
                weigh.Close();
            }
        }

        [Fact]
        public void PuRuiXun_reads_its_reply_and_the_newest_of_two_replies_in_one_read()
        {
            byte[] Reply(string record) => Encoding.ASCII.GetBytes("\n" + record + "\r\n");
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("PuRuiXun_AW100", Scale.Port(Path.Combine(dir, "COM2")));
                // Among the comma fields, the fourth, 0.100, is the tare and the fifth, 01.250,
                // the weight; a 1 in the second field reads as stable.
                var r = Scale.Read(weigh, device, Reply("0,1,0,0.100,01.250,00kg"));
                Assert.Equal((1.25m, true, 0.1m), (r.Weight, r.IsStable, r.TareWeight));
                // Two replies arrive in one read and the later one wins: 1.5, with 0 in the second
                // field, so not stable.
                r = Scale.Read(weigh, device, Reply("0,1,0,0.000,01.000,00kg").Concat(Reply("0,0,0,0.000,01.500,00kg")).ToArray());
                Assert.Equal((1.5m, false), (r.Weight, r.IsStable));
                weigh.Close();
            }
        }

        [Fact]
        public void BiCai_ECO_ASIA_reads_the_reply_its_scale_sends_shortly_after_the_poll()
        {
            var dir = Scale.TempDir();
            using (var device = new Pty().LinkAs(dir, "COM2"))
            {
                var weigh = Scale.Service();
                weigh.Open("BiCai_ECO_ASIA", Scale.Port(Path.Combine(dir, "COM2")));
                // On open the driver sends a single-byte poll.
                Assert.Equal(new byte[] { 0x50 }, device.ReadAll(3000, 300));
                // The scale answers the poll 30 ms after it is sent.
                new Thread(() => { Thread.Sleep(30); device.Write(Encoding.ASCII.GetBytes("ST,GS,  1.250kg\r\n")); }).Start();
                // The read returns the reply that arrived 30 ms after the poll.
                var r = weigh.ReadWeight();
                Assert.Equal((1.25m, true), (r.Weight, r.IsStable));
                // After the read the driver writes these eight characters to the device.
                Assert.Equal("eco00000", Encoding.ASCII.GetString(device.ReadAll(3000, 300)));
                weigh.Close();
            }
        }
    }
}
