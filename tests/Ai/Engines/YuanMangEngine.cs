// Stand-in for the YuanMang recognition server (wmdigit-aceKG-server) on 127.0.0.1:3000, the fixed
// address of 006 YuanMang.cs: /api/ace-kg/* answering {code, message, data} from what it is sent.
// Activation is always refused, the trial answers expired (-2001), this machine has no camera (2002).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KPos.Tests.Ai.Engines
{
    /// <summary>
    /// Listens on the fixed port 3000. The command is the path with "/api/ace-kg" removed, e.g.
    /// "/api/ace-kg/init" gives "/init".
    /// </summary>
    public static class YuanMangEngine
    {
        public static LoopbackHttp Start(EngineState s, string workDir)
        {
            string session = null;
            bool init = false;
            return new LoopbackHttp(3000, (method, path, body) =>
            {
                lock (s)
                {
                    // An empty body is read as an empty object, so commands sent without JSON
                    // still work.
                    var req = string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body);
                    var cmd = path.Replace("/api/ace-kg", "");
                    s.Received.Add(new System.Collections.Generic.KeyValuePair<string, JObject>(cmd, req));
                    switch (cmd)
                    {
                        // After /close, /autoDetect is refused until /init is sent again.
                        case "/close": init = false; return Reply(0, "", null);
                        case "/init": init = true; return Reply(0, "", null);
                        case "/preLearning":
                            // The product list is read from the file named by jsonPath, not from
                            // the request body.
                            s.Products = ReadList(req).Select(p => new System.Collections.Generic.KeyValuePair<string, string>((string)p["productNumber"], (string)p["productName"])).ToList();
                            return Reply(0, "", null);
                        case "/autoDetect":
                            if (!init) return Reply(-1, "未初始化", null);
                            session = Guid.NewGuid().ToString("N");
                            var codes = s.Rank(5).Select(p => p.Key).ToList();
                            // At most 5 codes, joined with commas. The value is null, not empty,
                            // when nothing ranks.
                            return Reply(0, "", new { productcode = codes.Count == 0 ? null : string.Join(",", codes), sessionId = session });
                        case "/setFeedBack":
                            // Only the sessionId from the most recent /autoDetect is accepted.
                            if ((string)req["sessionId"] != session) return Reply(-1, "会话不存在", null);
                            return s.Learn((string)req["productCode"]) ? Reply(0, "", null) : Reply(-1, "商品不存在", null);
                        case "/initPos": return Reply(-1, "激活码无效", null);
                        case "/unBindPos": return Reply(-1, "设备未绑定", null);
                        case "/getPosInfo":
                            var pos = s.LastSent("/initPos");
                            // Echoes tenant and posCode from the last /initPos request even though
                            // it was refused. Both are null if none was sent.
                            return Reply(0, "", new { tenant = (string)pos?["tenant"], posCode = (string)pos?["posCode"], snNo = "" });
                        case "/probation": return Reply(-2001, "试用已到期", null);
                        case "/setCameraId":
                        // Both camera commands answer the positive code 2002.
                        case "/reopenCamera": return Reply(2002, "未检测到摄像头", null);
                        case "/exportData": return Reply(0, "", s.Export(workDir, "ym_learning.json"));
                        case "/importData":
                            // A missing file is refused before Import is called.
                            if (!File.Exists((string)req["filePath"])) return Reply(-1, "文件不存在", null);
                            s.Import((string)req["filePath"]);
                            return Reply(0, "", null);
                        case "/clearTrainedData": s.Learned.Clear(); return Reply(0, "", null);
                        case "/setNoRecommend": s.Learned.Remove((string)req["productCode"]); return Reply(0, "", null);
                        case "/batchMatchImages":
                            var result = Path.Combine(workDir, "batchMatchImages_result.json");
                            // Select is lazy, so each item gains matchProductUrl in place while
                            // the JArray is built.
                            var list = ReadList(req).Select(p => { p["matchProductUrl"] = s.ImageUrl((string)p["productNumber"]); return p; });
                            // The result goes to a file under workDir, overwritten on each call,
                            // and only its path is returned.
                            File.WriteAllText(result, new JObject { ["productList"] = new JArray(list) }.ToString());
                            return Reply(0, "", new { path = result });
                        default: return Reply(-1, "不支持的接口" + cmd, null);
                    }
                }
            });
        }

        private static JArray ReadList(JObject req) => (JArray)JObject.Parse(File.ReadAllText((string)req["jsonPath"]))["productList"];

        /// <summary>
        /// The HTTP status is always 200 and the outcome is in "code".
        /// </summary>
        private static (int, string, byte[]) Reply(int code, string message, object data) =>
            (200, "application/json", LoopbackHttp.Utf8(JsonConvert.SerializeObject(new { code, message, data })));
    }
}
