// Stand-in for the outside AI recognition engines that Km_CalculateWeightScale talks to over HTTP
// on 127.0.0.1: the SF plug-in (SFScalePlugin.exe, port 5567) and the OS service
// (OSAI_Service_gRPC.exe, 47000). The engine is
// chosen by the file name this exe is copied to. It recognises from what it is taught (synced
// items, confirmed matches), keeps the camera area and learning data it is sent, draws item
// pictures from the names it is sent; activation always refuses and trials answer expired.
// It exits when its parent process ends.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace KmAiEngine
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string name = Path.GetFileNameWithoutExtension(Environment.GetCommandLineArgs()[0]).ToLowerInvariant();
            Engine engine = name.StartsWith("sfscaleplugin") ? new SfEngine()
                : name.StartsWith("osai_service") ? (Engine)new OsEngine() : null;
            if (engine == null) { Console.Error.WriteLine("unknown engine name " + name); return 2; }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + engine.Port + "/");
            listener.Prefixes.Add("http://localhost:" + engine.Port + "/");
            listener.Start();
            WatchParent();
            while (!engine.Quit)
            {
                HttpListenerContext ctx = listener.GetContext();
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] answer;
                string type = "application/json; charset=UTF-8";
                try { answer = engine.Handle(ctx.Request.HttpMethod, ctx.Request.Url, body, ref type); }
                catch (Exception ex) { answer = Encoding.UTF8.GetBytes("{\"code\":0,\"status\":\"9\",\"msg\":\"" + ex.Message.Replace("\"", "'") + "\",\"message\":\"" + ex.Message.Replace("\"", "'") + "\"}"); }
                ctx.Response.ContentType = type;
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }
            listener.Close();
            return 0;
        }

        /// <summary>Ends this process when the program that started it is gone.</summary>
        private static void WatchParent()
        {
            string stat = File.ReadAllText("/proc/self/stat");
            int ppid = int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
            new Thread(() => { while (Directory.Exists("/proc/" + ppid)) Thread.Sleep(1000); Environment.Exit(0); }) { IsBackground = true }.Start();
        }
    }

    /// <summary>What the engines share: taught items, learned matches, camera area, pictures.</summary>
    internal abstract class Engine
    {
        public abstract int Port { get; }
        public bool Quit;
        /// <summary>code -> name, in the order taught</summary>
        protected readonly List<KeyValuePair<string, string>> Items = new List<KeyValuePair<string, string>>();
        /// <summary>code -> times confirmed</summary>
        protected readonly Dictionary<string, int> Learned = new Dictionary<string, int>();

        public abstract byte[] Handle(string method, Uri url, string body, ref string contentType);

        protected void Teach(string code, string name)
        {
            if (string.IsNullOrEmpty(code)) return;
            Items.RemoveAll(x => x.Key == code);
            Items.Add(new KeyValuePair<string, string>(code, name ?? ""));
        }

        protected void Confirm(string code)
        {
            if (string.IsNullOrEmpty(code)) return;
            Learned[code] = (Learned.ContainsKey(code) ? Learned[code] : 0) + 1;
            if (!Items.Exists(x => x.Key == code)) Items.Add(new KeyValuePair<string, string>(code, ""));
        }

        /// <summary>Candidates: most confirmed first, then the order taught.</summary>
        protected List<string> Recognise(int top)
        {
            List<string> codes = Items.Select((x, i) => new { x.Key, i }).OrderByDescending(x => Learned.ContainsKey(x.Key) ? Learned[x.Key] : 0).ThenBy(x => x.i).Select(x => x.Key).ToList();
            return top > 0 ? codes.Take(top).ToList() : codes;
        }

        protected string LearningData()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(new { Items, Learned });
        }

        protected void LoadLearningData(string json)
        {
            var data = Newtonsoft.Json.Linq.JObject.Parse(json);
            foreach (var kv in data["Items"]) Teach(kv["Key"].ToString(), kv["Value"].ToString());
            foreach (var kv in (Newtonsoft.Json.Linq.JObject)data["Learned"]) Learned[kv.Key] = (int)kv.Value;
        }

        /// <summary>A picture showing the given text (an item picture or a camera frame).</summary>
        protected static byte[] Picture(string text, int w, int h)
        {
            using (Bitmap bmp = new Bitmap(w, h))
            using (Graphics g = Graphics.FromImage(bmp))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.FromArgb(230, 240, 250));
                g.DrawString(text ?? "", new Font(FontFamily.GenericSansSerif, Math.Max(8, h / 12)), Brushes.Black, new RectangleF(4, 4, w - 8, h - 8));
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }
    }
}
