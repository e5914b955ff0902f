using System;
using System.IO;
using System.Text;
using System.Threading;
using K.Service.Dtos.Weight;
using K.WeighService;
using KPos.Tests.Helpers;

namespace KPos.Tests.Weigh
{
    /// <summary>Serial scale frames as the devices send them, and the weigh service as the shell makes it.</summary>
    static class Scale
    {
        public static WeighServiceImpl Service() => new WeighServiceImpl(null);

        public static string TempDir()
        {
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "weigh", Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static ScaleInitParam Port(string com, string dataBits = "8", string parity = "0") =>
            new ScaleInitParam { Com = com, BaudRate = "9600", DataBits = dataBits, StopBits = "1", Parity = parity };

        /// <summary>Aclas 15-byte frame: 01 02 status, 7-char weight, 2-char unit, any, 03 04.</summary>
        public static byte[] Aclas(string weight, bool stable) =>
            Encoding.ASCII.GetBytes("\u0001\u0002" + (stable ? "S" : "U") + weight.PadLeft(7) + "kg" + "U\u0003\u0004");

        /// <summary>VIVA 26-byte frame: 02, status at [4] ('0' stable, '1' moving), 5 digits dd.ddd at [6..10], 03.</summary>
        public static byte[] Viva(string digits, bool stable) =>
            Encoding.ASCII.GetBytes("\u0002000" + (stable ? "0" : "1") + "0" + digits + new string('0', 14) + "\u0003");

        /// <summary>The device sends a frame, and the service reads once it has arrived.</summary>
        public static WeightResult Read(WeighServiceImpl weigh, Pty device, byte[] frame)
        {
            device.Write(frame);
            Thread.Sleep(150);
            return weigh.ReadWeight();
        }

        /// <summary>Reads until the weight shows, for services answered over TCP.</summary>
        public static WeightResult ReadUntil(WeighServiceImpl weigh, decimal weight)
        {
            WeightResult r = null;
            for (int i = 0; i < 20 && (r == null || r.Weight != weight); i++)
            {
                r = weigh.ReadWeight();
                if (r.Weight != weight) Thread.Sleep(50);
            }
            return r;
        }
    }
}
