// Test helper: starts the three engine stand-ins and the image server once for the "Ai" tests,
// and builds a Client as the shell does (container, AddSessions, Connect, SwitchAi).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using J.Unity;
using K.AiService;
using K.Core.Common;
using K.DataService;
using K.Model.Responses;
using K.Service;
using KPos.Tests.Ai.Engines;
using Newtonsoft.Json.Linq;
using Xunit;

namespace KPos.Tests.Ai
{
    [CollectionDefinition("Ai")]
    public class AiCollection : ICollectionFixture<AiEngines> { }

    public sealed class AiEngines : IDisposable
    {
        public readonly EngineState YuanMang = new EngineState(), EvdaRen = new EngineState(), ShiFang = new EngineState();
        /// <summary>
        /// A new GUID per fixture ("N" gives 32 hex digits, no hyphens), so parallel or leftover
        /// runs never share files.
        /// </summary>
        public readonly string WorkDir = Path.Combine(Path.GetTempPath(), "kpos-ai-" + Guid.NewGuid().ToString("N"));
        public string ImageDir => Path.Combine(WorkDir, "images");
        private readonly List<LoopbackHttp> _servers = new List<LoopbackHttp>();

        public AiEngines()
        {
            Directory.CreateDirectory(ImageDir);
            var images = ImageServer.Start(ImageDir);
            _servers.Add(images);
            foreach (var s in new[] { YuanMang, EvdaRen, ShiFang })
            {
                s.ImageDir = ImageDir;
                // Every engine builds its image links from the image server's port, which is
                // chosen at start.
                s.ImageBaseUrl = "http://127.0.0.1:" + images.Port;
            }
            _servers.Add(YuanMangEngine.Start(YuanMang, WorkDir));
            _servers.Add(EvdaRenEngine.Start(EvdaRen));
            _servers.Add(ShiFangEngine.Start(ShiFang));
        }

        public EngineState State(string type) => type == "1" ? YuanMang : type == "2" ? EvdaRen : ShiFang;

        /// <summary>A fresh client on a fresh engine state, connected to engine type with AI on.</summary>
        public Client Connect(string type)
        {
            // Engine handlers lock the same state objects, so clearing under the lock never races
            // a request in flight.
            foreach (var s in new[] { YuanMang, EvdaRen, ShiFang })
                lock (s) { s.Products.Clear(); s.Learned.Clear(); s.Received.Clear(); }
            GlobalClass.DeviceId = "0123456789abcdef0123456789abcdef";
            GlobalClass.User = new UserModel { Company_Name = "测试公司", Branch_Name = "测试门店", Pos_Id = "01", Token = "" };
            var container = new UnityContainerExtension();
            container.RegisterInstance(typeof(IDataService), new DataServiceImpl());
            var client = new Client(container);
            client.AddSessions(new List<string> { "0", "1", "2", "3" });
            client.Connect(type);
            client.SwitchAi(true);
            return client;
        }

        /// <summary>Waits (at most 10 s) for the engine to receive a request under key.</summary>
        public JObject WaitSent(string type, string key)
        {
            var s = State(type);
            // 100 tries × 100 ms = 10 s before giving up.
            for (var i = 0; i < 100; i++, Thread.Sleep(100))
                lock (s) { var sent = s.LastSent(key); if (sent != null) return sent; }
            throw new TimeoutException(key + " never reached the engine");
        }

        /// <summary>
        /// "1001_Apple" gives key "1001", name "Apple". A string without '_' throws, and text after
        /// a second '_' is dropped.
        /// </summary>
        public static List<AiItem> Items(params string[] codeNames) =>
            codeNames.Select(c => new AiItem { key = c.Split('_')[0], name = c.Split('_')[1] }).ToList();

        public void Dispose()
        {
            _servers.ForEach(s => s.Dispose());
            // Only IOException (files still in use) is ignored. Other failures still fail the
            // fixture's disposal.
            try { Directory.Delete(WorkDir, true); } catch (IOException) { }
        }
    }
}
