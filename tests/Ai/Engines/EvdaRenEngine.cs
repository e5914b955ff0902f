// Stand-in for the "torrivia" engine of 023 EvdaRen.TorriVia on 127.0.0.1:8787, AiHttp's default
// address: /grpc/* with numeric codes (1 ok) answering from what it is sent. It stays a demo
// device: activation is always refused (2003), study data needs an activated device (2002), and
// this machine has no camera (4001).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KPos.Tests.Ai.Engines
{
    public static class EvdaRenEngine
    {
        public static LoopbackHttp Start(EngineState s)
        {
            // Both live as long as this server, across tests. index grows by one with each
            // matching request.
            long identify = 0, index = 0;
            JToken area = new JObject();
            return new LoopbackHttp(8787, (method, path, body) =>
            {
                // Tests lock the same state, so reads of Products, Learned and Received never see
                // half an update.
                lock (s)
                {
                    // An empty body is recorded as an empty object, so bodiless GETs are still
                    // logged and matched.
                    var req = string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body);
                    // Every request is recorded, including unknown paths; WaitSent reads these
                    // through LastSent.
                    s.Received.Add(new KeyValuePair<string, JObject>(path, req));
                    var ok = new { code = 1, msg = "" };
                    switch (path)
                    {
                        case "/grpc/init":
                        case "/grpc/uninit": return Reply(ok);
                        case "/grpc/version": return Reply(new { status = ok, machineVersion = "stand-in", sdkVersion = "stand-in", identifyVersion = "stand-in", matchingVersion = "stand-in", cameraVersion = "" });
                        case "/grpc/device/info": return Reply(new { status = ok, isDemo = true, deviceSn = "SN" + Environment.MachineName, shopCode = "", activateExpireDate = 0 });
                        case "/grpc/activate": return Reply(new { code = 2003, msg = "激活码无效" });
                        case "/grpc/plu/sync":
                            // The sync replaces the whole product list and keeps only items on
                            // sale and not locked.
                            s.Products = req["pluList"].Where(p => (bool)p["isSale"] && !(bool)p["isLock"])
                                .Select(p => new KeyValuePair<string, string>((string)p["plu"]["code"], (string)p["plu"]["name"])).ToList();
                            return Reply(ok);
                        case "/grpc/plu/match":
                            // iconList is empty when ImageUrl gives null for a code with no image.
                            return Reply(new { status = ok, resultList = req["pluList"].Select(p => new { pluStatusInfo = new { plu = p, isSale = true, isLock = false }, iconList = new[] { s.ImageUrl((string)p["code"]) }.Where(u => u != null) }) });
                        case "/grpc/ai/matching":
                            identify = DateTime.Now.Ticks;
                            var list = s.Rank((int)req["maxNum"]).Select(p => new { code = p.Key, name = p.Value });
                            return Reply(new { status = ok, aiMatchingRequest = req, matchIndex = ++index, identifyID = identify, pluList = list });
                        case "/grpc/ai/mark":
                            // Learn fails for codes not in the synced list, which answers 5004
                            // instead of ok.
                            return Reply(s.Learn((string)req["plu"]["code"]) ? (object)ok : new { code = 5004, msg = "商品不存在" });
                        case "/grpc/delete/plu/study/data":
                            foreach (var p in req["pluList"]) s.Learned.Remove((string)p["code"]);
                            return Reply(ok);
                        // GET wraps the 2002 code in a status object, while other methods put it
                        // at the top level.
                        case "/grpc/study/data": return Reply(method == "GET" ? (object)new { status = new { code = 2002, msg = "设备未激活" } } : new { code = 2002, msg = "设备未激活" });
                        case "/grpc/camera/list": return Reply(new { status = ok, cameraList = new object[0] });
                        case "/grpc/camera/area":
                            // A POSTed area is kept and returned by later GETs. It starts as an
                            // empty object.
                            if (method == "POST") { area = req["cameraAreaInfo"]; return Reply(ok); }
                            return Reply(new { status = ok, cameraAreaInfo = area, totalWidth = 640, totalHeight = 480 });
                        case "/grpc/camera/image": return Reply(new { status = new { code = 4001, msg = "未检测到摄像头" } });
                        // Any unknown path answers 4001 (no camera), with HTTP 200.
                        default: return Reply(new { code = 4001, msg = "未检测到摄像头" });
                    }
                }
            });
        }

        /// <summary>
        /// Always HTTP 200. Failures are carried only by the JSON code.
        /// </summary>
        private static (int, string, byte[]) Reply(object reply) =>
            (200, "application/json", LoopbackHttp.Utf8(JsonConvert.SerializeObject(reply)));
    }
}
