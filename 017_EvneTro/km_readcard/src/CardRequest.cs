using EvneTro;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace km_readcard
{
    /// <summary>
    /// One card post: the form fields (multipart or urlencoded, names in any case) go onto the
    /// shared KCParm, CallFunc runs, and the reply is JSON in CardResultDataModel's names
    /// (ChangeCardResultDataModel's for the Change operations, the *Set settings and reader lists
    /// for GetCardSetup).
    /// </summary>
    static class CardRequest
    {
        // Settings a SetCardSetup post may carry, under FendaRelParm's names.
        static readonly string[] SetFields = { "CscCardTypeSet", "CscSupSet", "CscComSet", "CscM1sectorSet", "CscSupCKSet", "CscComCKSet", "CscHeaderSet", "CscFooterSet", "CscRemovelenCKSet" };

        public static void Answer(HttpListenerContext ctx)
        {
            Dictionary<string, string> f = ReadFields(ctx.Request);
            Func<string, string> get = name => f.TryGetValue(name, out string v) ? v : "";
            FendaRelParm p = FendaRelCommon.KCFun.KCParm;
            p.RetCode = 0;
            p.Message = "";
            p.OutValule = "";
            p.CheckKeyFlag = 0;
            p.ChangeCardNo = "";
            p.ChangeCardAmt = "";
            p.OperType = get("opertype");
            p.CscType = get("csctype");
            p.InputValule = get("inputstring");
            p.PassWord = get("pdkey");
            p.PDChek = get("pdchek");
            p.ErpVersion = get("erpversion");
            foreach (string name in SetFields.Where(n => f.ContainsKey(n)))
            {
                var prop = typeof(FendaRelParm).GetProperty(name);
                prop.SetValue(p, prop.PropertyType == typeof(int) ? (object)KmConverHelper.StrToInt(f[name]) : f[name]);
            }
            try
            {
                FendaRelCommon.KCFun.CallFunc(p);
            }
            catch (Exception ex)
            {
                p.RetCode = -1;
                p.Message = ex.Message;
                KmLog.WriteLog("返回:" + ex.Message);
            }

            var reply = new Dictionary<string, object>
            {
                ["RetCode"] = p.RetCode.ToString(),
                ["Message"] = p.Message,
                ["OutputString"] = p.OutValule,
                ["CheckKeyFlag"] = p.CheckKeyFlag.ToString(),
                ["OperType"] = get("opertype"),
                ["CscType"] = p.CscType,
                ["InputString"] = get("inputstring"),
                ["PDChek"] = p.PDChek,
                ["ErpVersion"] = p.ErpVersion,
            };
            if (get("opertype").Contains("Change"))
            {
                reply["ChangeCardNo"] = p.ChangeCardNo;
                reply["ChangeCardAmt"] = p.ChangeCardAmt;
                reply["ChangeAmtFlag"] = p.ChangeAmtFlag;
                reply["ChangeCscCom"] = p.ChangeCscCom;
                reply["ChangePosName"] = p.ChangePosName;
                reply["ChangeCscSup"] = p.ChangeCscSup;
            }
            if (get("opertype") == "GetCardSetup" && p.RetCode == 0)
            {
                foreach (string name in SetFields)
                {
                    reply[name] = typeof(FendaRelParm).GetProperty(name).GetValue(p);
                }
                reply["OutICCscList"] = p.OutICCscList;
                reply["OutCKCscList"] = p.OutCKCscList;
            }
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static Dictionary<string, string> ReadFields(HttpListenerRequest req)
        {
            var f = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string body;
            using (var sr = new StreamReader(req.InputStream, Encoding.UTF8))
            {
                body = sr.ReadToEnd();
            }
            Match boundary = Regex.Match(req.ContentType ?? "", "boundary=\"?([^\";]+)\"?");
            if (boundary.Success)
            {
                foreach (string part in body.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
                {
                    int head = part.IndexOf("\r\n\r\n");
                    Match name = Regex.Match(head < 0 ? "" : part.Substring(0, head), "name=\"?([^\";\r\n]+)\"?");
                    if (name.Success)
                    {
                        string value = part.Substring(head + 4);
                        f[name.Groups[1].Value] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
                    }
                }
            }
            else
            {
                foreach (string pair in body.Split('&').Where(s => s.Length > 0))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    f[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
                }
            }
            return f;
        }
    }
}
