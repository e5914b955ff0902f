using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using KPos.Tests.Helpers;

namespace KPos.Tests.Card
{
    /// <summary>
    /// Starts km_readcard as the shell finds it: ICService\ beside the test assembly (where
    /// K.CardDeviceService reads kmreadcard.ini), run by a copy of the mono binary named
    /// km_readcard so that the process has that name. The reader library sits in ICService as
    /// mwrf32_u010_km.dll; the card on the reader is the file Card (MWRF32_CARD). With a display,
    /// an Xvfb of its own is started first.
    /// </summary>
    public sealed class CardReaderRun : IDisposable
    {
        public static readonly string Dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ICService");
        public static string IniFile => Path.Combine(Dir, "kmreadcard.ini");
        public string Card { get; } = Path.Combine(Path.GetTempPath(), "kpos-card-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        public string PostUrl { get; }
        public Process Process { get; }
        readonly Process xvfb;

        public CardReaderRun(string deviceKeys, byte[] card = null, bool display = false)
        {
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
            Directory.CreateDirectory(Dir);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var f in new[] { "km_readcard.exe", "EvneTro.dll", "veltaren.exe", "Newtonsoft.Json.dll" })
                File.Copy(Path.Combine(bin, f), Path.Combine(Dir, f));
            File.Copy(Process.GetCurrentProcess().MainModule.FileName, Path.Combine(Dir, "km_readcard"));
            string stubs = Path.GetDirectoryName(Environment.GetEnvironmentVariable("MONO_CONFIG"));
            File.Copy(Path.Combine(stubs, "libmwrf32_u010_km.so"), Path.Combine(Dir, "mwrf32_u010_km.dll"));
            if (card != null) File.WriteAllBytes(Card, card);

            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            PostUrl = "http://127.0.0.1:" + port + "/kmreadcard";
            File.WriteAllText(IniFile, "[DEVICE]\r\nPostUrl=" + PostUrl + "\r\n" + deviceKeys, new UTF8Encoding(false));

            var psi = new ProcessStartInfo(Path.Combine(Dir, "km_readcard"), "km_readcard.exe") { WorkingDirectory = Dir, UseShellExecute = false };
            psi.EnvironmentVariables["MWRF32_CARD"] = Card;
            if (display)
            {
                xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
                var line = xvfb.StandardOutput.ReadLineAsync();
                if (!line.Wait(15000)) throw new TimeoutException("Xvfb gave no display");
                psi.EnvironmentVariables["DISPLAY"] = ":" + line.Result.Trim();
            }
            Process = Process.Start(psi);
            ServiceRun.WaitFor(() => { try { using (var c = new TcpClient("127.0.0.1", port)) return true; } catch { return false; } }, 15000);
        }

        public void Dispose()
        {
            foreach (var p in new[] { Process, xvfb })
                try { if (p != null && !p.HasExited) { p.Kill(); p.WaitForExit(5000); } } catch { }
            try { File.Delete(Card); } catch { }
            try { Directory.Delete(Dir, true); } catch { }
        }

        /// <summary>A blank Mifare 1K image: serial in block 0, every sector on the all-0xff key.</summary>
        public static byte[] BlankCard(byte serial)
        {
            var c = new byte[1024];
            c[0] = serial;
            for (int s = 0; s < 16; s++)
            {
                for (int i = 0; i < 16; i++) c[s * 64 + 48 + i] = 0xff;
                c[s * 64 + 55] = 0x07; c[s * 64 + 56] = 0x80; c[s * 64 + 57] = 0x69;
            }
            return c;
        }
    }
}
