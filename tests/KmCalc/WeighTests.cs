/*
 * Drives the till's weighing drivers and checks what they report. Most tests start KmHost with an
 * ini naming a scale type and linking a Pty as COM5. Its prepare callback creates the link before
 * the window opens the port. The Pty is then fed frames through Streaming, or a thread answers
 * each poll, and the test waits until Parm shows the expected "weight/stable" text. Some tests
 * skip the window and call weightCalculateFactory directly with the pty's slave path, closing the
 * driver in finally. Scales reached over TCP get a TcpListener on loopback instead.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Km_CalculateWeightScale;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.KmCalc
{
    /// <summary>Job 1: the till weighs through Km_CalculateWeightScale's drivers.</summary>
    public class WeighTests
    {
        /// <summary>
        /// Shared with PrintDrawerTests. WeighPort=COM5 matches the name each test links its Pty
        /// under. Callers append an [AIScale] section, and KmHost turns each \n into \r\n.
        /// </summary>
        internal const string SerialIni = "[Scale]\nScaleType=BaoHuoLi_CL5000\nWeighPort=COM5\nBaudRate=57600\nDataLength=8\nStopLength=1\nOddEven=0\n";

        /// <summary>A CL5000 weight frame: SOH, status (bit 0 stable), "50", signed weight in g, EOT.</summary>
        internal static byte[] Frame(bool stable, string grams) => Encoding.ASCII.GetBytes("\x01x" + (stable ? "1" : "0") + "50" + grams + "\x04");

        /// <summary>The scale after its start command: it sends the current frame every 100 ms.</summary>
        internal sealed class Streaming : IDisposable
        {
            /// <summary>
            /// The test swaps this while the thread runs. The loop reads it again on every pass, so
            /// a new frame goes out within about 100 ms.
            /// </summary>
            public volatile byte[] Current;
            volatile bool stop;
            readonly Thread thread;

            public Streaming(Pty pty, byte[] first)
            {
                Current = first;
                // IsBackground keeps the thread from holding the process open if Dispose's 2 s
                // join times out.
                thread = new Thread(() => { while (!stop) { pty.Write(Current); Thread.Sleep(100); } }) { IsBackground = true };
                thread.Start();
            }

            /// <summary>
            /// The loop checks stop after each 100 ms sleep, so the join normally finishes well
            /// within its 2 s limit.
            /// </summary>
            public void Dispose() { stop = true; thread.Join(2000); }
        }

        /// <summary>Sets the till's window thread to German settings (decimal comma), from its own message loop so that it stays set.</summary>
        static void UseDecimalComma(KmHost host) => host.Ui(() =>
        {
            // The tick is raised by the window's own message loop, after the Invoke has returned.
            // The handler disposes the timer first, so only one tick sets the culture.
            var once = new System.Windows.Forms.Timer { Interval = 1 };
            once.Tick += (s, e) => { once.Dispose(); Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); };
            once.Start();
        });

        /// <summary>
        /// Read through host.Ui on the window's thread. Tests use the result both as the wait
        /// condition and as the failure message, so a timeout shows the last value seen.
        /// </summary>
        static string Parm(KmHost host) => host.Ui(() => Km_ScaleCommon.km_scalefun.ScaleParm.Weight + "/" + Km_ScaleCommon.km_scalefun.ScaleParm.Stable);

        [Fact]
        public void SerialScaleReadsStableAndUnstableWeightAndTakesZeroAndTare()
        {
            using (var pty = new Pty())
            using (var host = new KmHost(SerialIni + "[AIScale]\nproductcode=NONE\n", dir => pty.LinkAs(dir, "COM5")))
            {
                // The literal is split after "\x01" because \x takes up to four hex digits:
                // "\x010A" would be the single character U+010A.
                Assert.Equal("\x01" + "0A\x04\x01" + "60\x04", Encoding.ASCII.GetString(pty.ReadAll(5000, 300)));
                // 1250 g is expected back as "1.250" with stable True.
                using (var scale = new Streaming(pty, Frame(true, "+0001250")))
                {
                    Assert.True(ServiceRun.WaitFor(() => Parm(host) == "1.250/True", 10000), Parm(host));
                    // The next write carries the unstable 980 g frame, which should read
                    // "0.980/False".
                    scale.Current = Frame(false, "+0000980");
                    Assert.True(ServiceRun.WaitFor(() => Parm(host) == "0.980/False", 10000), Parm(host));
                    // Each button sends one command. ReadAll waits up to 3 s for its first byte,
                    // then collects until 300 ms pass with nothing new.
                    host.Click("置零");
                    Assert.Equal("\x01" + "65\x04", Encoding.ASCII.GetString(pty.ReadAll(3000, 300)));
                    host.Click("去皮");
                    Assert.Equal("\x01" + "66\x04", Encoding.ASCII.GetString(pty.ReadAll(3000, 300)));
                }
            }
        }

        /// <summary>
        /// The decimals of the frame are kept and leading zeros dropped: "001.25" gives "1.25",
        /// "001.250" gives "1.250".
        /// </summary>
        [Theory]
        [InlineData("DaHua_ASC60AB", "CA?  001.25 kg\r\n", "1.25/True")]
        [InlineData("DaHua_30AB", "??????CA? 001.250 KG\r\n", "1.250/True")]
        public void DaHuaScaleReadsTheDottedWeightAfterTheStatusPrefix(string type, string frame, string expected)
        {
            using (var pty = new Pty())
            using (var host = new KmHost("[Scale]\nScaleType=" + type + "\nWeighPort=COM5\nBaudRate=9600\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n", dir => pty.LinkAs(dir, "COM5")))
            using (new Streaming(pty, Encoding.ASCII.GetBytes(frame)))
                Assert.True(ServiceRun.WaitFor(() => Parm(host) == expected, 10000), Parm(host));
        }

        /// <summary>
        /// The expected 1.250 comes from the "01.250" field, not from the "0.100" before it.
        /// </summary>
        [Fact]
        public void PuRuiXunScaleReadsTheWeightFromItsCommaRecord()
        {
            using (var pty = new Pty())
            using (var host = new KmHost("[Scale]\nScaleType=PuRuiXun_AW100\nWeighPort=COM5\nBaudRate=9600\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n", dir => pty.LinkAs(dir, "COM5")))
            using (new Streaming(pty, Encoding.ASCII.GetBytes("\n0,1,0,0.100,01.250,00kg\r\n")))
                Assert.True(ServiceRun.WaitFor(() => Parm(host) == "1.250/True", 10000), Parm(host));
        }

        /// <summary>
        /// The sign is separated from the digits by a space and still applies: "- 0001.234" gives
        /// "-1.234".
        /// </summary>
        [Fact]
        public void LinLuoScaleKeepsEveryDecimalOfASignedWeightSentAsSignSpaceDigits()
        {
            using (var pty = new Pty())
            using (var host = new KmHost("[Scale]\nScaleType=LinLuoAcs_15\nWeighPort=COM5\nBaudRate=9600\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n", dir => pty.LinkAs(dir, "COM5")))
            using (new Streaming(pty, Encoding.ASCII.GetBytes("ST,NT,- 0001.234KG\r\n")))
                Assert.True(ServiceRun.WaitFor(() => Parm(host) == "-1.234/True", 10000), Parm(host));
        }

        [Fact]
        public void VivaScaleReadsItsDottedWeightOnACommaDecimalMachine()
        {
            // A VIVA frame: STX, status '0' (stable) at 4, weight "01234" (01.234 kg) at 6-10, ETX at 25.
            byte[] frame = Encoding.ASCII.GetBytes("\x02" + "000" + "0" + "0" + "01234" + new string('0', 14) + "\x03");
            using (var pty = new Pty())
            using (var host = new KmHost("[Scale]\nScaleType=VivaScale\nWeighPort=COM5\nBaudRate=9600\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n", dir => pty.LinkAs(dir, "COM5")))
            {
                // The culture is set before streaming starts. On de-DE, a culture-sensitive parse
                // of "1.234" would take the dot as a group separator and give 1234. The expected
                // "1,234" therefore shows the frame is read culture-independently while the weight
                // is shown with a comma.
                UseDecimalComma(host);
                using (new Streaming(pty, frame))
                    Assert.True(ServiceRun.WaitFor(() => Parm(host) == "1,234/True", 10000), Parm(host));
            }
        }

        [Fact]
        public void SmartScaleWhosePortDidNotOpenIsPolledWithoutErrors()
        {
            // Errors is static and collects from every KmHost in the process, so the test compares
            // counts rather than checking for an empty queue.
            int before = KmHost.Errors.Count;
            // No Pty is linked as COM7, so the driver's port cannot open.
            using (var host = new KmHost("[Scale]\nScaleType=ZhongQi_SMART\nWeighPort=COM7\nBaudRate=9600\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n"))
            {
                // Each tick completes and shows the driver's "no reading yet" weight.
                Assert.True(ServiceRun.WaitFor(() => host.Ui(() => host.Host.Controls.Find("lbWeight", false)[0].Text) == "-1 kg", 5000), string.Join("\n", KmHost.Errors));
                // Lets more timer ticks run, so an error raised by a later tick is counted too.
                Thread.Sleep(1000);
            }
            Assert.Equal(before, KmHost.Errors.Count);
        }

        [Fact]
        public void KaiShiU215ReportsItsUnstableReplyAsNotStable()
        {
            // The scale in answer mode (its ScaleTip): one reply to each 0x50 request.
            using (var pty = new Pty())
            using (var host = new KmHost("[Scale]\nScaleType=KaiShi_CAS_PLUS_U215CN\nWeighPort=COM5\nBaudRate=9600\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n", dir => pty.LinkAs(dir, "COM5")))
            {
                byte[] reply = Encoding.ASCII.GetBytes("\x02  1.250 KG");
                bool stop = false;
                // Any bytes the driver sends count as a request. The lambda reads the captured
                // reply on each pass, so the change to it at 568 takes effect on the next answer.
                var answer = new Thread(() => { while (!stop) if (pty.ReadAll(200, 20).Length > 0) pty.Write(reply); }) { IsBackground = true };
                answer.Start();
                try
                {
                    Assert.True(ServiceRun.WaitFor(() => Parm(host) == "1.250/True", 10000), Parm(host));
                    reply = Encoding.ASCII.GetBytes("?????");
                    // Only stability is asserted, because the weight part of the text is not
                    // checked after the unreadable reply.
                    Assert.True(ServiceRun.WaitFor(() => Parm(host).EndsWith("/False"), 10000), Parm(host));
                }
                finally { stop = true; answer.Join(2000); }
            }
        }

        [Theory]
        [InlineData("ACS_G310", "1.250\r\n", "1.250")]
        [InlineData("ACS_ECO_ASIA", "ST,GS,  NET:     1.250kg\r\n", "1.250")]
        [InlineData("KaiShi_CAS_PLUS_U215CN", "\x02  1.250 KG", "1.250")]
        [InlineData("ZhongQi_SMART", "WSS  1.250 kg\r\n", "1.250")]
        [InlineData("ZhiQi_SMART", "WSS  1.250 kg\r\n", "1.250")]
        public void PolledScaleReadsTheReplyToItsPollThatComesShortlyAfter(string type, string reply, string weight)
        {
            using (var pty = new Pty())
            {
                bool stop = false;
                // The scale answers each poll once it has read it, some tens of ms after it is sent.
                var answer = new Thread(() => { while (!stop) if (pty.ReadAll(200, 1).Length > 0) pty.Write(Encoding.ASCII.GetBytes(reply)); }) { IsBackground = true };
                try
                {
                    // The port is given as the pty's slave path itself, so no symlink or KmHost is
                    // needed.
                    weightCalculateFactory.ScaleInit(type, new[] { "9600", "8", pty.SlavePath, "1", "0" });
                    // The bytes sent on opening are drained before the answering thread starts, so
                    // it replies only to the poll made below.
                    pty.ReadAll(300, 50); // what the driver sent on opening
                    answer.Start();
                    // The poll is sent and its reply read within this call. The test relies on
                    // that to find the weight in d.
                    weightCalculateFactory.GetScaleReturnParams(type, out var d);
                    Assert.Equal(weight, d["Weight"]);
                }
                finally { stop = true; answer.Join(2000); weightCalculateFactory.Close(type); }
            }
        }

        /// <summary>
        /// For the first row, "   2" and "500 kg" join across the two writes into the frame that
        /// gives "2.500". For the second, "002.500kg" is the newest whole frame, and the trailing
        /// "002.5" is ignored.
        /// </summary>
        [Theory]
        [InlineData("DaHua_TCS_150AB", "   1250 kg       \r\n   2", "500 kg       \r\n", "2.500")]
        [InlineData("DiBao_G100", "000.980kg\r\n", "001.250kg\r\n002.500kg\r\n002.5", "2.500")]
        public void StreamingScaleReadsTheNewestWholeFrameOfWhatHasArrived(string type, string first, string then, string weight)
        {
            // The scale sends on its own; a poll comes after each of the two parts.
            using (var pty = new Pty())
                try
                {
                    weightCalculateFactory.ScaleInit(type, new[] { "9600", "8", pty.SlavePath, "1", "0" });
                    // The assignment is needed because the compiler cannot prove the loop body
                    // runs, so d would be unassigned when read after it.
                    var d = new System.Collections.Generic.Dictionary<string, string>();
                    foreach (string part in new[] { first, then })
                    {
                        pty.Write(Encoding.ASCII.GetBytes(part));
                        // The sleep lets the written bytes reach the driver before it is polled.
                        // Each poll overwrites d, so only the last one is asserted.
                        Thread.Sleep(300);
                        weightCalculateFactory.GetScaleReturnParams(type, out d);
                    }
                    Assert.Equal(weight, d["Weight"]);
                }
                finally { weightCalculateFactory.Close(type); }
        }

        [Fact]
        public void TScaleReadsTheWeightBeforeItsUnit()
        {
            using (var pty = new Pty())
            using (var host = new KmHost("[Scale]\nScaleType=TScale\nWeighPort=COM5\nBaudRate=9600\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n", dir => pty.LinkAs(dir, "COM5")))
            using (new Streaming(pty, Encoding.ASCII.GetBytes("ST,NT,+    1151.9kg\r\n")))
                Assert.True(ServiceRun.WaitFor(() => Parm(host) == "1151.9/True", 10000), Parm(host));
        }

        [Fact]
        public void TcpScaleReadsFromItsLoopbackService()
        {
            // The TaiHang weight service on 127.0.0.1:1688: each connection gets the current
            // weight line "STX 1 0 weight,?,zero,stable,tare ETX CR LF".
            var listener = new TcpListener(IPAddress.Loopback, 1688);
            listener.Start();
            var serve = new Thread(() =>
            {
                try
                {
                    // The loop only ends when listener.Stop in finally makes AcceptTcpClient
                    // throw; the exception is caught below.
                    while (true)
                        using (var c = listener.AcceptTcpClient())
                        {
                            // Each connection gets one line and is closed after 50 ms. The
                            // expected "2.345/True" comes from this line.
                            var line = Encoding.ASCII.GetBytes("\x02" + "10" + "2.345,0,0,1,0.000\x03\r\n");
                            c.GetStream().Write(line, 0, line.Length);
                            Thread.Sleep(50);
                        }
                }
                catch (Exception) { }
            }) { IsBackground = true };
            serve.Start();
            try
            {
                // The ini has no port fields, because this scale type is reached over TCP.
                using (var host = new KmHost("[Scale]\nScaleType=TaiHang_ASC_L_Pos\n[AIScale]\nproductcode=NONE\n"))
                    Assert.True(ServiceRun.WaitFor(() => Parm(host) == "2.345/True", 15000), Parm(host));
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void WintecS313ReadsTheLastWholeFrameOfARead()
        {
            // Frames of 18 bytes: header, status digit at 4 (bit 0 stable), weight at 5-10, 'P' and
            // the tare. Each read holds the tail of one frame, a whole frame and the head of the next;
            // an overloaded pan comes first.
            Func<string, byte[]> chunk = w => Encoding.ASCII.GetBytes(" 0.000" + "WGT:1" + w + "P 0.000" + "WGT:1 1.2");
            Func<KmHost, string> over = h => h.Ui(() => Km_ScaleCommon.km_scalefun.ScaleParm.OverLoad);
            using (var pty = new Pty())
            using (var host = new KmHost("[Scale]\nScaleType=WintecAnyPos_S313\nWeighPort=COM5\nBaudRate=19200\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n", dir => pty.LinkAs(dir, "COM5")))
            using (var scale = new Streaming(pty, chunk("--OL--")))
            {
                // The "--OL--" frame must set OverLoad. It is compared as the text "True" or
                // "False".
                Assert.True(ServiceRun.WaitFor(() => over(host) == "True", 10000), Parm(host));
                scale.Current = chunk(" 1.250");
                // Both conditions must hold at once: the weight reads 1.250 and the overload has
                // cleared.
                Assert.True(ServiceRun.WaitFor(() => Parm(host) == "1.250/True" && over(host) == "False", 10000), Parm(host) + " " + over(host));
            }
        }

        [Fact]
        public void WintecS313ReadsItsDottedWeightOnACommaDecimalMachine()
        {
            using (var pty = new Pty())
            using (var host = new KmHost("[Scale]\nScaleType=WintecAnyPos_S313\nWeighPort=COM5\nBaudRate=19200\nDataLength=8\nStopLength=1\nOddEven=0\n[AIScale]\nproductcode=NONE\n", dir => pty.LinkAs(dir, "COM5")))
            {
                UseDecimalComma(host);
                using (new Streaming(pty, Encoding.ASCII.GetBytes("WGT:1 1.250P 0.000")))
                    Assert.True(ServiceRun.WaitFor(() => Parm(host) == "1,250/True", 10000), Parm(host));
            }
        }

        [Fact]
        public void DiBalScaleWhoseConnectorStopsAnsweringLeavesTheTillRunning()
        {
            // The DiBal connector on 127.0.0.1:9090 answers "#I#" and "#WD#" until it goes silent.
            bool silent = false;
            Socket conn = null;
            var listener = new TcpListener(IPAddress.Loopback, 9090);
            // ReuseAddress lets the fixed port 9090 be bound again soon after an earlier socket on
            // it was closed.
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    // Only one connection is accepted. A request whose second byte is 'W' gets the
                    // weight reply, which the till shows as "1.25/True"; any other request gets
                    // "#1#".
                    conn = listener.AcceptSocket();
                    var buf = new byte[256];
                    while (conn.Receive(buf) > 0)
                        if (!silent) conn.Send(Encoding.ASCII.GetBytes(buf[1] == 'W' ? "#1#1250#1#0#" : "#1#"));
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            try
            {
                using (var host = new KmHost("[Scale]\nScaleType=DiBalCS1105\n[AIScale]\nproductcode=NONE\n"))
                {
                    Assert.True(ServiceRun.WaitFor(() => Parm(host) == "1.25/True", 10000), Parm(host));
                    silent = true;
                    // The wait runs on another task with its own 15 s limit, so a window thread
                    // blocked inside host.Ui cannot hang the test thread.
                    var window = System.Threading.Tasks.Task.Run(() => ServiceRun.WaitFor(() => Parm(host).StartsWith("0/"), 10000));
                    bool answered = window.Wait(15000) && window.Result;
                    silent = false;
                    // Requests are answered again and one extra reply is sent before asserting, so
                    // the window can close in Dispose even if a command was still waiting.
                    conn.Send(Encoding.ASCII.GetBytes("#1#")); // frees a command still waiting
                    Assert.True(answered, "the till's window stopped while the connector was silent");
                }
            }
            finally { listener.Stop(); conn?.Close(); }
        }

        [Fact]
        public void UnknownScaleTypeIsReportedAndNotPolled()
        {
            using (var host = new KmHost("[Scale]\nScaleType=NoSuchScale\n[AIScale]\nproductcode=NONE\n"))
            {
                // An unknown type is named in the status text. No driver list is created, and
                // asking it for readings gives an empty dictionary.
                Assert.StartsWith("秤打开失败: NoSuchScale", host.Ui(() => host.Host.Status));
                Assert.Null(weightCalculateFactory.scales);
                weightCalculateFactory.GetScaleReturnParams("NoSuchScale", out var d);
                Assert.Empty(d);
            }
        }
    }
}
