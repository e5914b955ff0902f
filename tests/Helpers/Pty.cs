using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace KPos.Tests.Helpers
{
    /// <summary>
    /// A stand-in serial device: a pseudo-terminal pair whose slave is reached through a port name
    /// (a symlink such as COM4 in a folder); the test reads and writes the master side.
    /// </summary>
    public sealed class Pty : IDisposable
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern int poll(int[] fds, uint nfds, int timeout);
        [DllImport("libc")] static extern int symlink(string target, string link);

        readonly int master;
        public string SlavePath { get; }
        readonly List<string> links = new List<string>();

        public Pty()
        {
            master = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY
            grantpt(master);
            unlockpt(master);
            SlavePath = Marshal.PtrToStringAnsi(ptsname(master));
            var t = new byte[256];
            tcgetattr(master, t);
            cfmakeraw(t);
            tcsetattr(master, 0, t);
        }

        /// <summary>Makes the port name (e.g. "COM4") in the folder point at this device.</summary>
        public Pty LinkAs(string folder, string portName)
        {
            var link = Path.Combine(folder, portName);
            if (File.Exists(link)) File.Delete(link);
            symlink(SlavePath, link);
            links.Add(link);
            return this;
        }

        /// <summary>Everything the program sent, waiting until nothing more comes for quietMs.</summary>
        public byte[] ReadAll(int firstMs = 10000, int quietMs = 400)
        {
            // With no program holding the port, poll reports a hang-up at once and read fails:
            // so the waiting is timed here, not left to poll.
            var got = new List<byte>();
            var buf = new byte[4096];
            var clock = System.Diagnostics.Stopwatch.StartNew();
            long last = 0;
            while (clock.ElapsedMilliseconds - last < (got.Count == 0 ? firstMs : quietMs))
            {
                var fds = new int[] { master, 1 }; // struct pollfd { int fd; short events = POLLIN; short revents; }
                int n = poll(fds, 1, 50) > 0 ? read(master, buf, (IntPtr)buf.Length) : 0;
                if (n <= 0) { Thread.Sleep(20); continue; }
                for (int i = 0; i < n; i++) got.Add(buf[i]);
                last = clock.ElapsedMilliseconds;
            }
            return got.ToArray();
        }

        /// <summary>Sends bytes to the program, as the device would.</summary>
        public void Write(byte[] data) => write(master, data, (IntPtr)data.Length);

        public void Dispose()
        {
            foreach (var l in links) try { File.Delete(l); } catch { }
            close(master);
        }
    }
}
