// Stand-in for the SF recognition plug-in (SFScalePlugin.exe): JSON commands POSTed to
// http://127.0.0.1:5567/cmd/, answered {cmd, status ("0" ok), message, ...}.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KmAiEngine
{
    internal class SfEngine : Engine
    {
        public override int Port => 5567;
        private JObject area;
        private int requestNo;

        public override byte[] Handle(string method, Uri url, string body, ref string contentType)
        {
            JObject req = JObject.Parse(body);
            int cmd = (int)req["cmd"];
            JObject rsp = new JObject { ["cmd"] = cmd, ["status"] = "0", ["message"] = "" };
            switch (cmd)
            {
                case 100: break;                                           // INITAI
                case 202: Fail(rsp, "激活码无效，激活失败"); break;         // ACTIVE
                case 208: Fail(rsp, "设备未激活"); break;                   // DEACTIVATE
                case 203: rsp["data"] = new JObject { ["activated"] = "0", ["license"] = "" }.ToString(); break;
                case 228: rsp["data"] = new JObject { ["state"] = "3", ["remainingDays"] = -1 }.ToString(); break;
                case 229: Fail(rsp, "试用已到期"); break;                   // FREETRIAL
                case 103: Fail(rsp, "无配置窗口"); break;                   // SHOWOPTIONWND
                case 220:                                                  // UPDATEPRODS
                    foreach (JToken p in req["data"]) Teach(p["code"]?.ToString(), p["name"]?.ToString());
                    break;
                case 200:                                                  // RECOGNIZE
                    rsp["requestId"] = "SF" + (++requestNo);
                    rsp["data"] = new JArray(Recognise((int?)req["topK"] ?? 0).Select(c => new JObject { ["code"] = c }));
                    break;
                case 201: Confirm(req["data"]?["code"]?.ToString()); break; // CONFIRM
                case 207:                                                  // REMOVEFEATURE
                    string code = req["code"]?.ToString();
                    if (code == null) { Learned.Clear(); Items.Clear(); }
                    else { Learned.Remove(code); Items.RemoveAll(x => x.Key == code); }
                    break;
                case 211:                                                  // EXPORTFTDB
                    string file = Path.Combine(req["outputDir"].ToString(), "sf_feature_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip");
                    using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
                    using (StreamWriter sw = new StreamWriter(zip.CreateEntry("features.json").Open(), Encoding.UTF8))
                        sw.Write(LearningData());
                    rsp["file"] = file;
                    break;
                case 212:                                                  // IMPORTFTDB
                    using (ZipArchive zip = ZipFile.OpenRead(req["file"].ToString()))
                    using (StreamReader sr = new StreamReader(zip.GetEntry("features.json").Open(), Encoding.UTF8))
                        LoadLearningData(sr.ReadToEnd());
                    break;
                case 204: rsp["img"] = Convert.ToBase64String(Picture("SF " + DateTime.Now.ToString("HH:mm:ss"), 640, 480)); break;
                case 213:                                                  // PRODSAMPLE
                    string save = req["savefile"].ToString();
                    Directory.CreateDirectory(Path.GetDirectoryName(save));
                    File.WriteAllBytes(save, Picture(req["name"]?.ToString(), 200, 200));
                    break;
                case 214: area = (JObject)req["data"]; break;              // SETAREA2
                case 215:                                                  // GETAREA2
                    if (area == null) Fail(rsp, "未设置识别区域"); else rsp["data"] = area;
                    break;
                case 219: Quit = true; break;                              // QUIT
                default: Fail(rsp, "不支持的指令" + cmd); break;
            }
            return Encoding.UTF8.GetBytes(rsp.ToString(Formatting.None));
        }

        private static void Fail(JObject rsp, string msg)
        {
            rsp["status"] = "1";
            rsp["message"] = msg;
        }
    }
}
