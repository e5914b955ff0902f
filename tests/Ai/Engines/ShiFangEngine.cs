// Stand-in for the ShiFang recognition plug-in (SFScalePlugin) on 127.0.0.1:5567/cmd/, the fixed
// address of 006 ShiFang.cs and 016 AiJob_SF.cs: one JSON command per POST, the reply names the
// same cmd, status 0 ok. Activation is refused, the licence is never active and the free trial
// answers expired; this machine has no camera.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KPos.Tests.Ai.Engines
{
    /// <summary>
    /// Listens on the fixed port 5567 that the client code calls. Every command is logged in
    /// s.Received under its number.
    /// </summary>
    public static class ShiFangEngine
    {
        public static LoopbackHttp Start(EngineState s)
        {
            // requestId and init belong to one Start call and are shared by all of its
            // connections.
            string requestId = null;
            bool init = false;
            return new LoopbackHttp(5567, (method, path, body) =>
            {
                // Handlers run on pool threads, so the lock serialises access to the shared state.
                lock (s)
                {
                    var req = JObject.Parse(body);
                    var cmd = (int)req["cmd"];
                    s.Received.Add(new KeyValuePair<string, JObject>(cmd.ToString(), req));
                    switch (cmd)
                    {
                        case 100: init = true; return Reply(cmd, 0, "");
                        case 220:
                            s.Products = req["data"].Select(p => new KeyValuePair<string, string>((string)p["code"], (string)p["name"])).ToList();
                            // A true "reset" drops everything learned before the new product list
                            // takes effect.
                            if ((bool)req["reset"]) s.Learned.Clear();
                            return Reply(cmd, 0, "");
                        case 200:
                            // Recognition is refused until command 100 has been received.
                            if (!init) return Reply(cmd, -1, "未初始化");
                            // Each recognition replaces the id, so command 201 accepts feedback
                            // only for the most recent one.
                            requestId = Guid.NewGuid().ToString("N");
                            var ranked = s.Rank((int)req["topK"]);
                            // Confidence falls with rank: 1.00, 0.50, 0.33 for the first three.
                            var data = ranked.Select((p, i) => new { code = p.Key, confidence = (1.0 / (i + 1)).ToString("0.00") });
                            return Reply(cmd, 0, "", data, requestId);
                        case 201:
                            if ((string)req["requestId"] != requestId) return Reply(cmd, -1, "识别请求不存在");
                            return s.Learn((string)req["data"]["code"]) ? Reply(cmd, 0, "") : Reply(cmd, -1, "商品不存在");
                        case 202: return Reply(cmd, -1, "激活码无效");
                        // Here data is a JSON string inside the JSON reply, so the client has to
                        // parse it a second time.
                        case 203: return Reply(cmd, 0, "", JsonConvert.SerializeObject(new { activated = 0, license = "", storeNo = "" }));
                        case 208: return Reply(cmd, -1, "设备未激活");
                        case 228: return Reply(cmd, 0, "", JsonConvert.SerializeObject(new { msg = "未激活", state = 0, remainingDays = 0 }));
                        case 229: return Reply(cmd, -1, "试用已到期");
                        case 207:
                            // Without a "code", everything learned is cleared.
                            if (req["code"] == null) s.Learned.Clear(); else s.Learned.Remove((string)req["code"]);
                            return Reply(cmd, 0, "");
                        // The export path is returned in "file", not in "data".
                        case 211: return Reply(cmd, 0, "", null, null, s.Export((string)req["outputDir"], "sf_features.json"));
                        case 212: s.Import((string)req["file"]); return Reply(cmd, 0, "");
                        case 224: return Reply(cmd, 0, "", req["data"].Select(p => new { name = (string)p["name"], imageurl = s.ImageUrl((string)p["code"]) }));
                        // Any other command number is answered with status -1.
                        default: return Reply(cmd, -1, "未检测到摄像头");
                    }
                }
            });
        }

        /// <summary>
        /// The HTTP status is always 200 and the outcome is in "status". Null fields are still
        /// serialized, as null.
        /// </summary>
        private static (int, string, byte[]) Reply(int cmd, int status, string message, object data = null, string requestId = null, string file = null) =>
            (200, "application/json", LoopbackHttp.Utf8(JsonConvert.SerializeObject(new { cmd, status, message, requestId, file, data })));
    }
}
