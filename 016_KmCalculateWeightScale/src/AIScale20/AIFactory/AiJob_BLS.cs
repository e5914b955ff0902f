/*
 * Connects a native recognition SDK library to the IAiJob interface used by the scale program.
 * Each operation calls one exported function through P/Invoke and passes StringBuilder buffers
 * that the library fills with a JSON response and an error text. A non-zero return value is
 * treated as the error code. Each failure text is stored under its code in DicErrMsg through
 * SetErrMsg, so ConvertMsgByCode can later turn a returned code into a message. Binding needs a
 * local proxy process to be running, and export downloads the backup file named in the library's
 * reply into the program's ScaleAIFileBLS folder.
 */
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.Entity;
using Km_CalculateWeightScale.IOT;
using Lib_Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// Error texts live in one per-instance dictionary, so a message recorded by one call stays
    /// readable through ConvertMsgByCode until the same code is recorded again.
    /// </summary>
    public class AiJob_BLS : IAiJob
    {
        /// <summary>
        /// DLL相关
        /// </summary>
        #region BLSDLL相关

        private Dictionary<int, string> DicErrMsg = new Dictionary<int, string>();

        /// <summary>
        /// The library path is relative. CheckFile looks for the same file name under the
        /// application's startup folder, and GetDownParm points downloads at that folder. In every
        /// import below, the int result is 0 on success, and the native side writes into buffers
        /// sized by each StringBuilder's capacity.
        /// </summary>
        private const string BLS_lib = @"ScaleAIFileBLS\sdm-ai-sdk.dll";

        /// <summary>
        /// 获取标定信息
        /// </summary>
        /// <param name="reponseData"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        [DllImport(BLS_lib, EntryPoint = "get_calib", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int get_calib(StringBuilder reponseData, StringBuilder errMsg);


        /// <summary>
        /// 设置标定信息
        /// </summary>
        /// <param name="requestData"></param>
        /// <param name="reponseData"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        [DllImport(BLS_lib, EntryPoint = "set_calib", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int set_calib(StringBuilder requestData, StringBuilder reponseData, StringBuilder errMsg);

        /// <summary>
        /// 获取实时摄像头抓拍
        /// </summary>
        /// <param name="reponseData"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        [DllImport(BLS_lib, EntryPoint = "get_image", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int get_image(StringBuilder reponseData, StringBuilder errMsg);

        /// <summary>
        /// 设备绑定
        /// </summary>
        /// <param name="clientId">门店ID，enid都是目标门店，orgid是机构ID（数据同属某台摄像头），client_id作为唯一ID，可以跨门店和机构，很想绑定哪个门店，直接填入对应机构ID和门店ID即可</param>
        /// <param name="clientId">{"enid":"","orgid":"","client_id":"xyz"}</param>
        /// <param name="reponseData"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        [DllImport(BLS_lib, EntryPoint = "active_device", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int active_device(StringBuilder clientId, StringBuilder reponseData, StringBuilder errMsg);

        /// <summary>
        /// 重置清空学习数据，
        /// </summary>
        /// <param name="reponseData"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        [DllImport(BLS_lib, EntryPoint = "reset_device", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int reset_device(StringBuilder reponseData, StringBuilder errMsg);

        /// <summary>
        /// 备份
        /// </summary>
        /// <param name="reponseData"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        [DllImport(BLS_lib, EntryPoint = "backup", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int backup(StringBuilder reponseData, StringBuilder errMsg);

        /// <summary>
        /// 还原备份
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="reponseData"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        [DllImport(BLS_lib, EntryPoint = "restore", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int restore(StringBuilder filePath, StringBuilder reponseData, StringBuilder errMsg);

        /// <summary>
        /// 获取检测结果
        /// </summary>
        /// <param name="reponseData"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        [DllImport(BLS_lib, EntryPoint = "get_result", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int get_result(StringBuilder reponseData, StringBuilder errMsg);

        /// <summary>
        /// 结果反馈
        /// </summary>
        /// <param name="requestData"></param>
        /// <param name="reponseData"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        [DllImport(BLS_lib, EntryPoint = "result_feedback", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int result_feedback(StringBuilder requestData, StringBuilder reponseData, StringBuilder errMsg);

        #endregion

        /// <summary>
        /// Needs no setup, because each library call below stands alone; it always reports success.
        /// </summary>
        public override int Init()
        {
            return 0;
        }

        /// <summary>
        /// Binding is refused until CheckProxy finds the proxy process. On the first attempt the
        /// proxy may only just be starting, so the caller gets -9004 and must retry later.
        /// </summary>
        public override int BindPos(string str_snno = "")
        {
            string msg;
            if (!CheckProxy(out msg))
            {
                SetErrMsg(-9004, msg);
                return -9004;
            }

            StringBuilder strIn = new StringBuilder();
            StringBuilder strOut = new StringBuilder(1024);
            StringBuilder strErrMsg = new StringBuilder(512);

            // The caller's string is passed to the library unchanged; any JSON shape the library
            // expects must already be in it.
            strIn.Append(str_snno);
            LoggerAI.LogInfo("BindPos " + str_snno);
            int result = active_device(strIn, strOut, strErrMsg);
            LoggerAI.LogInfo(string.Format("BindPos 返回码{0} 内容{1} {2}", result, strOut.ToString(), strErrMsg.ToString()));
            // The error text is stored under the library's own code, so ConvertMsgByCode(result)
            // returns it later.
            if (result != 0)
            {
                SetErrMsg(result, strErrMsg.ToString());
            }
            return result;
        }
        /// <summary>
        /// Resetting clears learned data on the device, so the user must confirm it first. Only a
        /// Yes answer reaches reset_device.
        /// </summary>
        public override int UnBindPos(string str_snno)
        {
            DialogResult dlgResult = MsgBox.ShowYesNo("重置将清除本机学习数据，是否继续?");
            if (dlgResult == DialogResult.Yes)
            {
                StringBuilder strOut = new StringBuilder(1024);
                StringBuilder strErrMsg = new StringBuilder(512);
                int result = reset_device(strOut, strErrMsg);
                LoggerAI.LogInfo(string.Format("UnBindPos 返回码{0} 内容{1} {2}", result, strOut.ToString(), strErrMsg.ToString()));
                if (result != 0)
                {
                    SetErrMsg(result, strErrMsg.ToString());
                }
                return result;
            }

            // Any other answer returns -9003, which ConvertMsgByCode maps to its fixed "operation
            // cancelled" text.
            return -9003;
        }
        public override int UnInit()
        {
            return 0;
        }

        /// <summary>
        /// Export takes two steps. The library's backup call answers with JSON that carries a
        /// status and a filename URL, and that file is then downloaded to a local path. On success,
        /// path holds the local file; on download failure, path holds the exception message
        /// instead.
        /// </summary>
        public override int Export(out string path)
        {
            path = "";

            StringBuilder strOut = new StringBuilder(1024);
            StringBuilder strErrMsg = new StringBuilder(512);
            int result = backup(strOut, strErrMsg);
            LoggerAI.LogInfo(string.Format("Export 返回码{0} 内容{1} {2}", result, strOut.ToString(), strErrMsg.ToString()));
            if (result != 0)
            {
                SetErrMsg(result, strErrMsg.ToString());
                return result;
            }

            JObject obj = JsonConvert.DeserializeObject<JObject>(strOut.ToString());
            // A non-zero status is returned as the error code with the response text stored
            // through SetErrMsg; a missing or non-numeric status is reported as -9200.
            string status = obj["status"]?.ToString();
            if (status != "0")
            {
                int code;
                if (!int.TryParse(status, out code) || code == 0) code = -9200;
                SetErrMsg(code, strOut.ToString());
                return code;
            }


            // Reached only when status is exactly "0"; the filename value is the URL that
            // GetFileByUrl downloads from.
            string fileUrl = obj["filename"].ToString();
            if (!GetFileByUrl(fileUrl, out path))
            {
                // The download error text, which GetFileByUrl returned through path, becomes the
                // stored message for -9200.
                SetErrMsg(-9200, path);
                return -9200;
            }


            return 0;
        }
        /// <summary>
        /// The given path is handed to the library's restore call as it is. The response buffer is
        /// only logged, so success depends on the return code alone.
        /// </summary>
        public override int Import(string path)
        {
            StringBuilder strPath = new StringBuilder(path);
            StringBuilder strOut = new StringBuilder(1024);
            StringBuilder strErrMsg = new StringBuilder(512);
            int result = restore(strPath, strOut, strErrMsg);
            LoggerAI.LogInfo(string.Format("Import 返回码{0} 内容{1} {2}", result, strOut.ToString(), strErrMsg.ToString()));
            if (result != 0)
            {
                SetErrMsg(result, strErrMsg.ToString());
                return result;
            }

            return 0;
        }
        /// <summary>
        /// Clear, SetCamera and DelItem have no library counterpart here and always return 0.
        /// GetUIInfo hides the Clear button.
        /// </summary>
        public override int Clear()
        {
            return 0;
        }

        public override int SetCamera(int num = 0)
        {
            return 0;
        }
        /// <summary>
        /// The 200000-character buffer holds the whole JSON reply, because the snapshot arrives
        /// inline as a base64 "image" field. pic stays null when the call fails.
        /// </summary>
        public override int GetBitmap(out byte[] pic)
        {
            pic = null;
            StringBuilder responseData = new StringBuilder(200000);
            StringBuilder errMsg = new StringBuilder(512);
            int ret = get_image(responseData, errMsg);

            if (ret != 0) //失败
            {
                SetErrMsg(ret, errMsg.ToString());
                LoggerAI.LogInfo(string.Format("GetBitmap 返回码{0} 内容{1}", ret, errMsg.ToString()));
                return ret;
            }



            JObject obj = JsonConvert.DeserializeObject<JObject>(responseData.ToString());
            // The decoded bytes are whatever image encoding the library produced; no conversion to
            // a bitmap happens here.
            pic = Convert.FromBase64String(obj["image"].ToString());

            return 0;
        }

        /// <summary>
        /// The crop region comes back as JSON with left, top, width and height. int.Parse throws if
        /// any field is missing or not an integer, so the ref values are only partly updated in
        /// that case.
        /// </summary>
        public override int GetCameraPoint(ref int x, ref int y, ref int width, ref int height)
        {

            StringBuilder responseData = new StringBuilder(1024);
            StringBuilder errMsg = new StringBuilder(512);
            int ret = get_calib(responseData, errMsg);

            if (ret != 0) //失败
            {
                SetErrMsg(ret, errMsg.ToString());

                return ret;
            }
            JObject obj = JsonConvert.DeserializeObject<JObject>(responseData.ToString());
            x = int.Parse(obj["left"].ToString());
            y = int.Parse(obj["top"].ToString());
            width = int.Parse(obj["width"].ToString());
            height = int.Parse(obj["height"].ToString());
            return 0;
        }
        /// <summary>
        /// Takes the same four keys that GetCameraPoint reads back, so saving a region and reading
        /// it again returns the same left/top/width/height. The input rectangle is not checked
        /// against any bounds.
        /// </summary>
        public override int SaveCameraPoint(int x, int y, int width, int height)
        {
            StringBuilder strIn = new StringBuilder();
            StringBuilder strOut = new StringBuilder(1024);
            StringBuilder strErrMsg = new StringBuilder(512);

            var dic = new Dictionary<string, object>()
            {
                {"left",x },{"top",y },{"width",width },{"height",height }
            };

            // ConvertToJson gives compact output such as
            // {"left":10,"top":20,"width":640,"height":360}.
            strIn.Append(ConvertToJson(dic));
            int result = set_calib(strIn, strOut, strErrMsg);
            if (result != 0)
            {
                SetErrMsg(result, strErrMsg.ToString());
                LoggerAI.LogInfo(string.Format("SaveCameraPoint 返回码{0} 内容{1}", result, strErrMsg.ToString()));
                return result;
            }


            return result;
        }

        /// <summary>
        /// The two fixed codes are answered before the dictionary is checked. Every other code
        /// returns the last text stored by SetErrMsg, or an empty string if that code was never
        /// recorded.
        /// </summary>
        public override string ConvertMsgByCode(int code)
        {
            string str = "";
            switch (code)
            {
                case -9003:
                    str = "用户取消操作";
                    break;
                case -9001:
                    str = "未检测到代理软件，请先检查代理是否已开启";
                    break;
                default:
                    if (DicErrMsg.Keys.Contains(code)) str = DicErrMsg[code].ToString();
                    break;

            }

            return str;
        }

        public override int DelItem(LocalItemInfo info)
        {
            return 0;
        }

        /// <summary>
        /// rsp always gets the library's return code and error text. Only on success is it filled
        /// with a fixed MatchingId and a fresh Data list.
        /// </summary>
        public override int MachingItem(ref Km_MatchRsp rsp)
        {
            StringBuilder strOut = new StringBuilder(1024);
            StringBuilder strErrMsg = new StringBuilder(512);

            LoggerAI.LogDetail("MachingItem Begin");
            int result = get_result(strOut, strErrMsg);
            LoggerAI.LogDetail(string.Format("MachingItem End 返回码{0} 内容{1} {2}", result, strOut.ToString(), strErrMsg.ToString()));
            rsp.RetCode = result;
            rsp.RetMsg = strErrMsg.ToString();
            if (result == 0)
            {
                rsp.MatchingId = "FIX0000001";
                rsp.Data = new List<Km_MatchDetail>();

                string strTmp = strOut.ToString();
                if (!string.IsNullOrEmpty(strTmp))
                {
                    //[{"id": <>, "score": 0.998},{"id": <>, "score": 0.0021}]
                    var blsRes = JsonConvert.DeserializeObject<List<BLSMATCHRESULT>>(strTmp);
                    // An empty or null list leaves Data empty but keeps RetCode 0. Each entry adds
                    // only its id as ProductCode, in the library's order; score is not copied.
                    if (blsRes != null && blsRes.Count > 0)
                    {
                        foreach (var item in blsRes)
                        {
                            rsp.Data.Add(new Km_MatchDetail() { ProductCode = item.id });
                        }
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Feedback needs no match response or session; it sends the chosen item through the manual
        /// path.
        /// </summary>
        public override int FeedBack(LocalItemInfo info, Km_MatchRsp rsp)
        {
            return FeedBack_Hand("", info);
        }

        /// <summary>
        /// Tells the library which item was actually on the scale, sent as
        /// {"id":ItemNo,"name":ItemName}. ConvertToJson removes whitespace inside values too, so a
        /// name such as "Red Apple" is sent as "RedApple".
        /// </summary>
        public override int FeedBack_Hand(string sessionid, LocalItemInfo info)
        {
            StringBuilder strIn = new StringBuilder();
            StringBuilder strOut = new StringBuilder(1024);
            StringBuilder strErrMsg = new StringBuilder(512);
            var dic = new Dictionary<string, string>()
            {
                {"id",info.ItemNo },{"name",info.ItemName }
            };

            strIn.Append(ConvertToJson(dic));
            int result = result_feedback(strIn, strOut, strErrMsg);
            if (result != 0)
            {
                SetErrMsg(result, strErrMsg.ToString());
            }
            return result;
        }
        #region Private
        /// <summary>
        /// Keeps only the latest text per code; a repeated code overwrites the earlier message
        /// instead of throwing on a duplicate key.
        /// </summary>
        private void SetErrMsg(int code, string ErrMsg)
        {
            if (DicErrMsg.Keys.Contains(code))
            {
                DicErrMsg[code] = ErrMsg;
            }
            else
            {
                DicErrMsg.Add(code, ErrMsg);
            }
        }
        /// <summary>
        /// Downloads into ScaleAIFileBLS using the URL's last path segment as the file name. Any
        /// existing file of that name is deleted first, so an earlier download is never returned in
        /// its place. Msg carries the local path on success or the exception message on failure.
        /// </summary>
        private bool GetFileByUrl(string fileUrl, out string Msg)
        {
            Msg = "";

            var localfile = Path.Combine(Application.StartupPath, @"ScaleAIFileBLS", Path.GetFileName(fileUrl));
            FileHelper.DeleteFile(localfile);
            try
            {
                WebClient wbclient = new WebClient();
                // Opening and closing a read stream first means an unreachable URL fails here and
                // falls into the catch before any local file is written.
                wbclient.OpenRead(fileUrl).Close();
                wbclient.Dispose();
                wbclient.DownloadFile(fileUrl, localfile);
                Msg = localfile;
                return true;

            }
            catch (Exception exc)
            {
                Msg = exc.Message;
                LoggerAI.LogError(string.Format("GetFileByUrl 异常链接{0}  原因{1}", fileUrl, exc.Message));
                return false;
            }

        }
        /// <summary>
        /// Only describes how the host UI should present this job. The 1280×720 size with LockRatio
        /// keeps calibration regions at a 16:9 ratio. Export, import and reset are shown, and clear
        /// and image preview are hidden.
        /// </summary>
        public override UIInfo GetUIInfo()
        {
            var info = new UIInfo()
            {
                ProbationVisible = false,          //默认采用慧眼试用授权功能，设置为false可关闭
                CameraPoint_Width = 1280,
                CameraPoint_Height = 720,
                LockRatio = true,
                ImageVisible = false,
                Desc_BindPOS = "门店编码",
                Desc_UnBindPOS = "重置",
                ExportVisible = true,
                ImportVisible = true,
                ClearVisible = false,
                UnBindVisible = true,
                MatchCntVisible = true,
            };

            return info;
        }
        /// <summary>
        /// Nulls are left out. Indented output is then stripped of every whitespace character,
        /// including those inside string values, to give one compact line for the native buffers.
        /// </summary>
        private string ConvertToJson(object obj)
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return Regex.Replace(JsonConvert.SerializeObject(obj, Formatting.Indented, settings), @"\s", "");
        }
        /// <summary>
        /// Returns true only when a running process already has the expected name, compared
        /// case-insensitively. Otherwise, if the launcher exists, it is started with the "auto"
        /// argument but false is still returned, so the caller reports -9004 and the user retries
        /// once the proxy is up.
        /// </summary>
        private bool CheckProxy(out string Msg)
        {
            Msg = "";
            Process[] processes = System.Diagnostics.Process.GetProcesses();
            for (int i = 0; i < processes.GetLength(0); i++)
            {
                if (processes[i].ProcessName.ToLower().Equals("privoxy"))
                {
                    return true;
                }
            }
            var path = Path.Combine(System.Windows.Forms.Application.StartupPath, @"ScaleAIFileBLS\sdm-auto-proxy\sdm-ai-proxy.exe");
            if (!File.Exists(path))
            {
                Msg = "未检测到佰伦斯代理软件文件privoxy.exe，请检查慧眼程序文件是否完整！";
                return false;
            }
            Msg = "佰伦斯代理软件privoxy.exe未运行，已尝试启动，请稍后再试！";
            Process p = new Process
            {
                StartInfo = { FileName = path, Arguments = "auto" }
            };
            p.Start();
            return false;
        }

        /// <summary>
        /// On success GetVersionInfo puts the download URL into msg, and the SDK is downloaded into
        /// ScaleAIFileBLS, the folder CheckFile and the DllImport path use. On failure msg is an
        /// error text, which goes into ErrMsg with empty URL and folder.
        /// </summary>
        public override SDKDownParm GetDownParm()
        {
            string msg;
            if (!IOT_Job.GetVersionInfo("1.0.0.5", out msg))
            {
                return new SDKDownParm
                {
                    DownUrl = "",
                    DownDir = "",
                    ErrMsg = msg
                };
            }
            else
            {
                return new SDKDownParm
                {
                    DownUrl = msg,
                    DownDir = Path.Combine(Application.StartupPath, @"ScaleAIFileBLS")
                };
            }
        }
        /// <summary>
        /// Only checks that the SDK library file exists under the startup folder; it does not load
        /// it or check its version.
        /// </summary>
        public override bool CheckFile()
        {
            string path = Path.Combine(Application.StartupPath, @"ScaleAIFileBLS", "sdm-ai-sdk.dll");
            if (File.Exists(path))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
    /// <summary>
    /// One entry of the JSON list returned by get_result. The property names match the keys "id"
    /// and "score" so Newtonsoft can fill them directly.
    /// </summary>
    public class BLSMATCHRESULT
    {
        public string id { get; set; }
        public double score { get; set; }
    }



}
