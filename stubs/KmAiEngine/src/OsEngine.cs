// Stand-in for the OS recognition service (OSAI_Service_gRPC.exe): GET/POST on
// http://127.0.0.1:47000, JSON answers with code "1" for success.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KmAiEngine
{
    internal class OsEngine : Engine
    {
        public override int Port => 47000;
        private int x, y, w = 640, h = 480;

        public override byte[] Handle(string method, Uri url, string body, ref string contentType)
        {
            var q = HttpUtility.ParseQueryString(url.Query);
            JObject rsp = new JObject { ["code"] = "1", ["msg"] = "" };
            switch (url.AbsolutePath)
            {
                case "/api/v0.2/ping": break;
                case "/grpc/deviceinfo":   // a trial that has run out: code 2007 with its deadline
                    rsp["code"] = "2007";
                    rsp["msg"] = "试用已过期";
                    rsp["deviceinfo"] = new JObject { ["cdkey"] = "", ["deadline"] = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") };
                    break;
                case "/grpc/activate": Fail(rsp, "2001", "激活码无效，激活失败"); break;
                case "/grpc/unbind": Fail(rsp, "2002", "设备未激活"); break;
                case "/grpc/ai/trialpermission": Fail(rsp, "2007", "试用已过期"); break;
                case "/grpc/set/vid": break;
                case "/grpc/camera/area":
                    rsp["area_w"] = 640; rsp["area_h"] = 480; rsp["x"] = x; rsp["y"] = y; rsp["w"] = w; rsp["h"] = h;
                    break;
                case "/grpc/camera/setarea":
                    x = int.Parse(q["x"]); y = int.Parse(q["y"]); w = int.Parse(q["w"]); h = int.Parse(q["h"]);
                    break;
                case "/grpc/camera/stream":
                    contentType = "image/jpeg";
                    return Picture("OS " + DateTime.Now.ToString("HH:mm:ss"), 640, 480);
                case "/grpc/ai/prelearn":
                    foreach (JToken p in JObject.Parse(body)["productlist"]) Teach(p["sku"]?.ToString(), p["name"]?.ToString());
                    break;
                case "/grpc/ai/matching":
                    rsp["sku_ids"] = new JArray(Recognise(int.Parse(q["top"] ?? "0")).Cast<object>().ToArray());
                    break;
                case "/grpc/ai/mark": Confirm(q["sku_id"]); break;
                case "/grpc/ai/delete":
                    if (q["sku_id"] == "*") { Items.Clear(); Learned.Clear(); }
                    else { Items.RemoveAll(i => i.Key == q["sku_id"]); Learned.Remove(q["sku_id"]); }
                    break;
                case "/grpc/pack/feature":
                    File.WriteAllText(q["packpath"], LearningData(), Encoding.UTF8);
                    rsp["filepath"] = q["packpath"];
                    break;
                case "/grpc/unpack/feature": LoadLearningData(File.ReadAllText(q["unpackpath"], Encoding.UTF8)); break;
                case "/grpc/sync/data": Fail(rsp, "0", "无法连接设备" + q["ip"]); break;
                default: Fail(rsp, "0", "不支持的请求" + url.AbsolutePath); break;
            }
            return Encoding.UTF8.GetBytes(rsp.ToString(Formatting.None));
        }

        private static void Fail(JObject rsp, string code, string msg)
        {
            rsp["code"] = code;
            rsp["msg"] = msg;
        }
    }
}
