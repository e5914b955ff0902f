/*
 * Drives a recognition engine that runs as a separate local executable and is controlled over HTTP
 * on a fixed loopback port, implementing the IAiJob operations for it. Init starts a background
 * watchdog that repeatedly kills and relaunches the executable until UnInit sets the shared exit
 * flag, then polls the status endpoint until the service answers. The static InitFlag is shared by
 * all instances and blocks binding, matching and model queries while startup is still in progress.
 * Service calls go through the private GetResult, PostRequest, GetBinFile and PostBinFile helpers
 * and check the JSON errorCode where the service returns one. Failure text is recorded by code in
 * a per-instance dictionary that ConvertMsgByCode reads back.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;

using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Text;
using Km_CalculateWeightScale.Common;
using Km_CalculateWeightScale.Entity;
using Km_CalculateWeightScale.IOT;
using Lib_Common.Control;
using System.Web;
using System.Runtime.CompilerServices;

namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// Most integer-returning methods give 0 on success and a negative code on failure; callers
    /// fetch the matching text afterwards through ConvertMsgByCode.
    /// </summary>
    public class AiJob_Craft : IAiJob
    {
        private const string SdkDir = "CraftSDK";     
        private const string SDKFile = "craft_cata_32";
        /// <summary>
        /// Holds the latest failure text per error code, filled by SetErrMsg; a later failure with
        /// the same code replaces the earlier text. It is per instance, while the startup flags
        /// below are static.
        /// </summary>
        Dictionary<int, string> DicErrMsg = new Dictionary<int, string>();
        /// <summary>
        /// Loopback port the engine's HTTP service listens on; every URL built in this class uses
        /// it.
        /// </summary>
        private const int iPort = 17339;
        /// <summary>
        /// Sent as channelId when activating and used as the path segment of the trial request.
        /// </summary>
        private const string ChannelId = "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// Startup state shared by all instances: -2 not started (initial value and after UnInit),
        /// -1 launched but not yet answering, 0 ready, -8002 startup failed. Several methods refuse
        /// to work while it is -1.
        /// </summary>
        private static int InitFlag =  -2;
        /// <summary>
        /// Read by the watchdog loop in ListenPorc on every pass; once it is true the loop stops
        /// after the current engine process exits.
        /// </summary>
        private static bool ExitFlag= false;
        public override int Init()
        {
            try
            {
                // The SDK folder is checked before the flag, so a missing folder is reported even
                // if an earlier Init succeeded.
                DirectoryInfo modelDir = new DirectoryInfo(Path.Combine(Application.StartupPath, SdkDir));
                if (!modelDir.Exists)
                {
                    string Msg = "畅识SDK文件夹[" +SdkDir + "]不存在，请在慧眼AI设置中下载算法SDK";
                    SetErrMsg(-8002, Msg);
                    LoggerAI.LogInfo(Msg);
                    return -8002;
                }
                if (InitFlag == 0)
                {
                    LoggerAI.LogInfo("已经初始化成功，此次忽略...");
                    return 0;
                }
                // Only the first Init after start or UnInit launches the watchdog; after a failed
                // start (-8002) a retry only polls again and relies on the watchdog that is
                // already running.
                if (InitFlag == -2)
                {
                    InitFlag = -1;
                    ExitFlag = false;
                    ListenPorc();
                }
                // Polls up to five times, one second apart; each GET can also wait up to its 10
                // second timeout, so an unresponsive service can hold this call for about 5 × (1 +
                // 10) = 55 seconds.
                for (int i=0;i<5;i++)
                {
                    Thread.Sleep(1000);
                    if (GetResult("/status", out string response))
                    {
                        JObject reqRsult = (JObject)JsonConvert.DeserializeObject(response);
                        // GetResult also returns true for error replies, so the service counts as
                        // up only when the reply carries a non-empty system field.
                        if (reqRsult["system"] != null && !string.IsNullOrEmpty(reqRsult["system"].ToString()))
                        {
                            LoggerAI.LogInfo("畅识服务已启动");
                            InitFlag = 0;
                            return 0;
                        }
                    }
                }
                LoggerAI.LogInfo("连续5次获取状态失败，启动异常。");
                SetErrMsg(-8002, "畅识AI进程启动异常");
                // Marks the failure so later calls see -8002 rather than the in-progress value -1.
                InitFlag = -8002;
                return -8002;

            }
            catch (Exception ex)
            {
                SetErrMsg(-8002, "畅识AI进程启动异常:" + ex.Message);
                InitFlag = -8002;
                return -8002;
            }
            
        }

        /// <summary>
        /// Activates the device. If the service already reports both a passphrase and a device id,
        /// that passphrase is stored in Km_WmAceSetting.Ym_snno and nothing is sent. Otherwise
        /// str_snno is registered, and then the device configuration and the classifier are
        /// downloaded in that order.
        /// </summary>
        public override int BindPos(string str_snno = "")
        {
            // -99999 tells the caller that Init is still polling the service.
            if(InitFlag==-1)
            {
                SetErrMsg(-99999, "正在初始化");
                return -99999;
            }
            int iRet = -8003;
            if (!GetResult("/register", out string response))
            {
                response = "获取激活状态异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            // GetResult returns true for HTTP error replies that have a body, so the errorCode
            // field decides the outcome here.
            JObject reqRsult = (JObject)JsonConvert.DeserializeObject(response);
            iRet = int.Parse((reqRsult["errorCode"]).ToString());
            if(iRet==0)
            {
                string passphrase = reqRsult["passphrase"]?.ToString();
                string deviceId = reqRsult["deviceId"]?.ToString();
                if(!string.IsNullOrEmpty(passphrase)&& !string.IsNullOrEmpty(deviceId))
                {//已经激活
                    Km_WmAceSetting.Ym_snno = passphrase;
                    return 0;
                }
            }
            //激活
            iRet = -8003;
            // The activation body carries the serial passed in and the fixed channel id.
            Dictionary<string, string> dicParm = new Dictionary<string, string>
            {
                ["passphrase"] = str_snno,
                ["channelId"] = ChannelId
            };
            if (!PostRequest("/register", dicParm.ConvertToJson(), out response))
            {
                response = "激活设备异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            reqRsult = (JObject)JsonConvert.DeserializeObject(response);
            iRet = int.Parse((reqRsult["errorCode"]).ToString());
            if (iRet != 0)
            {
                SetErrMsg(iRet, reqRsult["message"].ToString());
                return iRet;
            }
            // Configuration and classifier are fetched only after registration succeeds,
            // configuration first.
            if (!PostRequest("/update-config", "", out response))
            {
                response = "下载设备配置发生异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            if (!PostRequest("/update-classifier", "", out response))
            {
                response = "下载设备模型发生异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            return iRet;
        }

        /// <summary>
        /// Removes all products, then resets the dynamic mapping; if the first request fails, the
        /// mapping is left untouched. Only transport failures are reported, because the response
        /// bodies are not parsed.
        /// </summary>
        public override int Clear()
        {
            int iRet = -8004;
            LoggerAI.LogInfo("畅识 清空学习数据");
            if (!PostRequest("/products/~delete?delete-all=true", "", out string response))
            {
                response = "清空商品数据发生异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            if (!PostRequest("/reset-dynamic-mapping", "", out response))
            {
                response = "清空商品数据发生异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            return 0;
        }

        public override int DelItem(LocalItemInfo info)
        {
            int iRet = -8004;
            // The product is addressed by its BAR value in the path; the POST carries no body
            // because PostRequest skips writing an empty string.
            if (!PostRequest(string.Format("/products/{0}", info.BAR), "", out string response))
            {
                response = "删除学习数据异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            JObject reqRsult = (JObject)JsonConvert.DeserializeObject(response);
            iRet = int.Parse(reqRsult["errorCode"].ToString());
            if (iRet!=0) {
             
              SetErrMsg(iRet, reqRsult["message"].ToString());
            }
            return iRet;
        }

        /// <summary>
        /// Asks the user for a folder, then downloads the metadata export into a timestamped .bin
        /// file there; path is set only on success.
        /// </summary>
        public override int Export(out string path)
        {
            path = "";
            int iRet = -8004;
            FolderBrowserDialog fold=new FolderBrowserDialog();
            fold.Description = "请选择导出文件保存路径";
            if (fold.ShowDialog() != DialogResult.OK
                || string.IsNullOrEmpty(fold.SelectedPath))
            {
                SetErrMsg(iRet, "未选择导出数据存储路径");
                return iRet;
            }
            // The name follows metadata_yyyyMMdd_HHmmss.bin; GetBinFile overwrites a file that
            // already has this name.
            string exportFile = Path.Combine(fold.SelectedPath, "metadata_"
          +DateTime.Now.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("HHmmss")+".bin");
            if (!GetBinFile("/dynamic-mappings/export/metadata", exportFile, out string response))
            {
                response = "导出文件异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            path = exportFile;
            return 0;
        }

        /// <summary>
        /// Uploads the file at path as a multipart form to the metadata import endpoint; an HTTP
        /// error status or a missing response maps to -8007.
        /// </summary>
        public override int Import(string path)
        {
            if (!PostBinFile(path, out string Msg))
            {
                SetErrMsg(-8007, Msg);
                return -8007;
            }
            return 0;
        }

        /// <summary>
        /// Asks the service to predict what is on the tray and copies each returned sku, in the
        /// service's order, into rsp.Data as ProductCode.
        /// </summary>
        public override int MachingItem(ref Km_MatchRsp rsp)
        {
            // While Init is still polling, the message is stored under -8006, but the method
            // returns InitFlag, which is -1 here.
            if (InitFlag == -1)
            {
                rsp.RetMsg = "算法初始化中，请稍后再试。";
                SetErrMsg(-8006, rsp.RetMsg);
                return InitFlag;
            }
            if (InitFlag == -2)
            {
                rsp.RetMsg = "算法未初始化，请检查算法文件是否完整";
                rsp.RetCode = -8006;
                SetErrMsg(rsp.RetCode, rsp.RetMsg);
                return rsp.RetCode;
            }
            if (!GetResult("/predict-product-simple", out string response))
            {
                rsp.RetCode = -8006;
                rsp.RetMsg = response;
                LoggerAI.LogInfo(rsp.RetMsg);
                return rsp.RetCode;
            }
            JObject reqRsult = (JObject)JsonConvert.DeserializeObject(response);
            // errorCode is compared as text, so any value other than "0" is passed through as
            // RetCode together with the service's message.
            if (reqRsult["errorCode"].ToString()!= "0")
            {
                rsp.RetCode =int.Parse( reqRsult["errorCode"].ToString());
                rsp.RetMsg = reqRsult["message"].ToString();
                LoggerAI.LogInfo(rsp.RetMsg);
                return rsp.RetCode;
            }
            rsp.RetCode = 0;
            rsp.RetMsg = "成功";
            // MatchingId is a fixed value; FeedBack ignores the response, so nothing reads it back
            // in this class.
            rsp.MatchingId = "C111111111";   
            rsp.Data = new List<Km_MatchDetail>();
            // rsp.Data is a new list even when no products come back, so callers get an empty list
            // rather than null.
            if (reqRsult["products"].Count() > 0)
            {
                for(int i=0;i< reqRsult["products"].Count();i++)
                {
                    rsp.Data.Add(new Km_MatchDetail { ProductCode = reqRsult["products"][i]["sku"].ToString() });
                }
            }         
            return 0;


        }

        /// <summary>
        /// The match response is ignored; feedback is sent by barcode and name only, through
        /// FeedBack_Hand with an empty session.
        /// </summary>
        public override int FeedBack(LocalItemInfo info, Km_MatchRsp rsp)
        {
           return FeedBack_Hand("", info);
        }
        /// <summary>
        /// Tells the service which product was really on the tray, with backpropagation set so it
        /// learns from the correction. Only transport failures give -8005; the reply body is not
        /// inspected.
        /// </summary>
        public override int FeedBack_Hand(string sessionid, LocalItemInfo info)
        {
            string sku = info.BAR.ToString();
            Dictionary<string, object> dicParm = new Dictionary<string, object>
            {
                ["sku"] = sku,
                ["name"] = info.ItemName,
                ["backpropagation"] = true
            };
            if (!PostRequest("/prediction-feedback-simple", dicParm.ConvertToJson(), out string response))
            {
                response = "学习反馈接口异常:" + response;
                SetErrMsg(-8005, response);
                return -8005;
            }          
            return 0;
        }

        /// <summary>
        /// Returns the tray camera image from the service as raw bytes; on any exception pic is
        /// null and -8004 is returned with the message stored.
        /// </summary>
        public override int GetBitmap(out byte[] pic)
        {
            try
            {
                string url = string.Format("http://127.0.0.1:{0}/camera-images", iPort);
                WebClient wc = new WebClient();
                System.IO.Stream s = wc.OpenRead(url);
                s.Close();
                wc.Dispose();
                pic = wc.DownloadData(url);

                return 0;
            }
            catch (Exception ex)
            {
                pic = null;
                string msg = "获取秤盘图片失败 异常:" + ex.Message;
                SetErrMsg(-8004, msg);
                LoggerAI.LogInfo(msg);
                return -8004;
            }
        }

        /// <summary>
        /// Asks the service to open its crop window; the result of the request is ignored and true
        /// is returned regardless.
        /// </summary>
        public override bool OpenCameraAreaOut()
        {
            LoggerAI.LogInfo("打开识别区域配置窗口...");
            GetResult("/config/image-crop-window", out string response);
            return true;
        }

        /// <summary>
        /// No-op that returns 0 and leaves x, y, width and height unchanged.
        /// </summary>
        public override int GetCameraPoint(ref int x, ref int y, ref int width, ref int height)
        {
            return 0;
        }

        public override int SaveCameraPoint(int x, int y, int width, int height)
        {
            return 0;
        }
    



    /// <summary>
    /// Pushes product definitions to the service in batches of at most 100 per /products/~patch
    /// call. Items are matched to ERP records by item number, and an item with no record or an
    /// empty barcode is skipped. A failed batch stops the sync with -8007, and batches posted
    /// before it stay on the service.
    /// </summary>
    public override int SysnItem(List<ItemImaPath> items)
        {
            int iRet = -8007;
            List<Dictionary<string, object>> productArray = new List<Dictionary<string, object>>();
            foreach (ItemImaPath item in items)  
            {
                LocalItemInfo LocalItem = Km_WmAceSetting.ERPItems.Find(x => x.ItemNo == item.Itemno);
                string barcode = LocalItem?.BAR.ToString();
                if (string.IsNullOrEmpty(barcode))
                {//不存在
                    continue;
                }
                // sku carries the BAR value and barCode the ItemSubno; weighted is true only for
                // ItemType 0, while price, enabled and expiration are fixed values.
                Dictionary<string, object> dicParm = new Dictionary<string, object>
                {
                    ["name"] = item.ItemName,
                    ["sku"] = barcode,
                    ["barCode"] = LocalItem.ItemSubno,
                    ["price"] = 1,
                    ["enabled"] = true,
                    ["weighted"] = LocalItem.ItemType == 0,
                    ["expiration"] = 365,
                    ["expirationUnit"] = "day"
                };
                productArray.Add(dicParm);
                // Example: 250 matched items go out as 100 and 100 here, and the last 50 are sent
                // after the loop.
                if (productArray.Count >= 100)
                {//100条一发
                    string body = productArray.ConvertToJson();
                    if (!PostRequest("/products/~patch", body, out string response))
                    {
                        response = "导入商品数据异常:" + response;
                        SetErrMsg(iRet, response);
                        return iRet;
                    }
                    productArray.Clear();
                }
            }
            if (productArray.Count >= 0)
            {
                //剩余的少于100条的发送
                string body = productArray.ConvertToJson();
                if (!PostRequest("/products/~patch", body, out string response))
                {
                    response = "导入商品数据异常:" + response;
                    SetErrMsg(iRet, response);
                    return iRet;
                }
            }          
            return 0;
        }

        /// <summary>
        /// Downloads a product picture by name into ScaleAIFile\wmdigitImages under the startup
        /// folder and returns in ImagPath a path relative to ScaleAIFile. Every outcome returns 0;
        /// a failure is signalled by an empty ImagPath and a log entry.
        /// </summary>
        public override int DownImag_new(string code, string name, ref string ImagPath)
        {
            ImagPath = "";
            // The file is named after the product name with spaces removed. If that name has
            // characters that are invalid in a file name, the code is used instead, and if the
            // code is invalid too, nothing is downloaded. Example: "Red Apple" gives RedApple.jpg.
            string fileName = (name + ".jpg").Replace(" ", "");
            if (fileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                fileName = code + ".jpg";
                if (fileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                {
                    LoggerAI.LogError("商品编码" + code + "名称" + name + "非法，无法获取配图");
                    return 0;
                }
            }
            ImagPath = Path.Combine(Application.StartupPath, "ScaleAIFile", "wmdigitImages", fileName);
            // Any existing picture is removed before the download, so a failed download leaves no
            // file at this path.
            if (File.Exists(ImagPath))
            {
                File.Delete(ImagPath);
            }
            // The service is told to fetch its match images only once; CraftDownPicFlag then stays
            // 1 until UnBindPos resets it to 0.
            if (Km_WmAceSetting.CraftDownPicFlag == 0)
            {
                if (!PostRequest("/download-match-images", "", out string response))
                {
                    ImagPath = "";
                    LoggerAI.LogError("调用下载图片发生异常:" + response);
                    return 0;
                }
                Km_WmAceSetting.CraftDownPicFlag = 1;
            }
            try
            {
                // The name is UTF-8 URL-encoded, so names outside ASCII reach the service's query
                // intact.
                string url = string.Format("http://127.0.0.1:{0}/match-images?name={1}", iPort,
                    HttpUtility.UrlEncode(Encoding.UTF8.GetBytes(name)));
                WebClient wc = new WebClient();
                System.IO.Stream s = wc.OpenRead(url);
                s.Close();
                wc.Dispose();
                wc.DownloadFile(url, ImagPath);
                // The returned path is relative, for example wmdigitImages\RedApple.jpg.
                ImagPath = "wmdigitImages\\" + Path.GetFileName(ImagPath);
                return 0;
            }
            catch (Exception ex)
            {
                ImagPath = "";
                LoggerAI.LogError("为商品" + name + "下载图片发生异常:" + ex.Message);
                return 0;
            }
        }

        public override int DownImag(string code, string name, ref string ImagPath)
        {
            return DownImag_new(code, name, ref ImagPath);
        }

        public override int SetCamera(int num = 0)
        {
            return 0;
        }

        /// <summary>
        /// No unbind request is sent to the service; after telling the user, only the local
        /// picture-download flag is reset and 0 is returned.
        /// </summary>
        public override int UnBindPos(string str_snno)
        {
            MessageBoxEx.ShowAlert(@"畅识算法无法在电脑端解绑，本操作仅在本机解除记忆激活码，以便您能进行切换算法等操作。实际解绑激活码请您联系商务或小程序端管理解绑。", null);
            Km_WmAceSetting.CraftDownPicFlag = 0;
            return 0;
        }

        /// <summary>
        /// Resets the state so the next Init starts a new watchdog. The exit flag is set before the
        /// engine is asked to exit, so the watchdog stops instead of relaunching it. The /exit
        /// result is ignored.
        /// </summary>
        public override int UnInit()
        {
            InitFlag = -2;
            ExitFlag = true;
            PostRequest("/exit", "", out string response);            
            return 0;
        }

        /// <summary>
        /// Starts or checks a trial. An already activated device returns 0 without a trial request.
        /// Otherwise a trial is requested and, if granted, its expiry is stored in the registry as
        /// ProbationDate. Any other outcome sets Probation to 0 and clears ProbationDate.
        /// </summary>
        public override int Probation()
        {
            int iRet = -8003;
            //获取激活状态
            if (!GetResult("/register", out string response))
            {
                response = "获取激活状态异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            JObject reqRsult = (JObject)JsonConvert.DeserializeObject(response);
            iRet = int.Parse(reqRsult["errorCode"].ToString());
            if (iRet == 0)
            {
                string passphrase = reqRsult["passphrase"]?.ToString();
                string deviceId = reqRsult["deviceId"]?.ToString();
                if (!string.IsNullOrEmpty(passphrase) && !string.IsNullOrEmpty(deviceId))
                {//已经激活
                    Km_WmAceSetting.Ym_snno = passphrase;
                    LoggerAI.LogDetail("已经激活，不需要试用");
                    return 0;
                }
            }
            //发送试用请求
            if (!PostRequest("/trials/" + ChannelId, "", out response))
            {
                response = "请求试用发生异常:" + response;
                SetErrMsg(iRet, response);
                return iRet;
            }
            reqRsult = (JObject)JsonConvert.DeserializeObject(response);
            iRet = int.Parse(reqRsult["errorCode"].ToString());
            if (iRet == 0)
            {
                string trial = reqRsult["trial"]?.ToString();
                if (trial == "true")
                {
                    // The T separator is replaced by a space before parsing, and the value is
                    // stored as yyyy-MM-dd HH:mm:ss.
                    string expiredDate = reqRsult["expiredDate"].ToString().Replace("T", " ");
                    expiredDate = DateTime.Parse(expiredDate).ToString("yyyy-MM-dd HH:mm:ss");

                    RegHelper.SetRegValue("ProbationDate", expiredDate);
                    return 0;
                }
            }
            //试用已经过期
            RegHelper.SetRegValue("Probation", "0");
            //强制重新试用
            RegHelper.SetRegValue("ProbationDate", "");
            // An empty message is stored, so ConvertMsgByCode returns an empty string for this
            // code until it is set again.
            SetErrMsg(iRet, "");
            return iRet;
        }

        /// <summary>
        /// All operations are shown for this engine except the match count and the match bar.
        /// </summary>
        public override UIInfo GetUIInfo()
        {
            return new UIInfo
            {
                ExportVisible = true,
                ImportVisible = true,
                ImageVisible = true,
                ProbationVisible = true,
                ClearVisible = true,
                UnBindVisible = true,
                PreMatchVisible = true,
                MatchCntVisible = false,
                MatchBarVisible = false,
            };
        }

        /// <summary>
        /// Keeps only the latest text per code.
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
        /// Returns an empty string for a code that has not been recorded on this instance.
        /// </summary>
        public override string ConvertMsgByCode(int code)
        {
            string Msg = "";
            if (DicErrMsg.Keys.Contains(code))
            {
                Msg = DicErrMsg[code].ToString();
            }
            return Msg;
        }

        /// <summary>
        /// Asks IOT_Job for the SDK download address. On failure the out value carries the error
        /// text, which is passed on as ErrMsg with an empty URL and folder. On success the target
        /// folder is the one that Init and CheckFile look in.
        /// </summary>
        public override SDKDownParm GetDownParm()
        {
            string url = "";         
          if(!  IOT_Job.GetVersionInfo("1.0.0.7", out url))
            {
                return new SDKDownParm
                {
                    DownUrl = "",
                    DownDir = "",
                    ErrMsg = url

                };
            }          
            return new SDKDownParm
            {
                DownUrl = url,
                DownDir = Path.Combine(Application.StartupPath, SdkDir)
            };

        }

        /// <summary>
        /// True when the engine executable exists in the SDK folder; whether the process is running
        /// is not checked.
        /// </summary>
        public override bool CheckFile()
        {
            if (File.Exists(Path.Combine(Application.StartupPath, SdkDir, SDKFile + ".exe")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports the activation state. When the service answers with errorCode 0, RetCode is 1
        /// and NoType is 正式, 试用 or 未激活. RetCode is -99999 while Init is polling and -1 otherwise.
        /// </summary>
        public override ModelInfo GetModelInfo()
        {
            ModelInfo modelInfo = new ModelInfo
            {
                DeviceInfoSupport = true,
                ModelSupport = false
            };
            if(InitFlag==-1)
            {
                modelInfo.RetCode = -99999;
                modelInfo.RetMsg = "算法正在初始化";
                return modelInfo;
            }
            //获取激活信息
            if (!GetResult("/register", out string response))
            {
                modelInfo.RetCode = -1;
                modelInfo.RetMsg = "获取设备信息失败:  " + response;
                return modelInfo;
            }
            JObject reqRsult = (JObject)JsonConvert.DeserializeObject(response);
            if (int.Parse(reqRsult["errorCode"].ToString()) == 0)
            {
                string passphrase = reqRsult["passphrase"]?.ToString();
                string deviceId = reqRsult["deviceId"]?.ToString();
                string trial = reqRsult["trial"]?.ToString();
                if (!string.IsNullOrEmpty(passphrase) && !string.IsNullOrEmpty(deviceId))
                {//已经激活
                    modelInfo.SnNo = passphrase;
                    modelInfo.NoType = SnNoType.正式;
                }
                else if (!string.IsNullOrEmpty(trial) && trial.ToLower() == "true")
                {//试用
                    DateTime ExpireDate = DateTime.Parse(reqRsult["expiredDate"].ToString().Replace("T", " "));
                    if (ExpireDate >= DateTime.Now)
                    {
                        modelInfo.SnNo = "";
                        modelInfo.NoType = SnNoType.试用;
                        modelInfo.ExpireDate = ExpireDate.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    else
                    {
                        modelInfo.NoType = SnNoType.未激活;
                    }
                }
                else
                {
                    modelInfo.NoType = SnNoType.未激活;
                }
                modelInfo.RetCode = 1;
                return modelInfo;
            }
            modelInfo.RetCode = -1;
            modelInfo.RetMsg = "获取设备信息失败";
            return modelInfo;
        }

        /// <summary>
        /// GETs a path on the local service with a 10 second timeout. An HTTP error status that
        /// carries a response still yields true, with the error body in response, so callers must
        /// check errorCode. False means no response at all, with the reason in response.
        /// </summary>
        private bool GetResult(string cmd, out string response)
        {
            try
            {
                string url = string.Format("http://127.0.0.1:{0}{1}", iPort, cmd);

                LoggerAI.LogDetail("发送请求:" + url);
                //创建HttpWebRequest类的实例
                HttpWebRequest req = null;
                req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.Timeout = 10000; // 设置请求超时时间（毫秒）
                //发送请求到服务器。获取服务器响应。
                HttpWebResponse rsp = (HttpWebResponse)req.GetResponse();
                byte[] data = ReadStream(rsp.GetResponseStream());
                response = Encoding.UTF8.GetString(data);
                LoggerAI.LogDetail("返回结果状态码:" + ((int)rsp.StatusCode).ToString() + " 返回内容:" + response);
                return true;
            }
            catch (WebException ex)
            {
                HttpWebResponse errorResponse = (HttpWebResponse)ex.Response; // 强制转换响应对象
                if (errorResponse == null)
                {
                    response = "请求异常:" + ex.Message;
                    LoggerAI.LogInfo(response);
                    return false;
                }
                // The error body is read so the caller gets the service's JSON rather than the
                // exception text.
                using (StreamReader reader = new StreamReader(errorResponse.GetResponseStream(), Encoding.UTF8))
                {
                    response = reader.ReadToEnd(); // 读取错误返回体
                }
                LoggerAI.LogInfo("返回结果状态码:" + ((int)errorResponse.StatusCode).ToString() + "返回内容:" + response);
                return true;
            }
            catch (Exception ex)
            {
               
                response = "请求异常:" + ex.Message;
                LoggerAI.LogError(response);
                return false;
            }
        }

        /// <summary>
        /// Downloads a path into filePath, creating or overwriting the file; the status is only
        /// logged, because an error status makes GetResponse throw and is caught below.
        /// </summary>
        private bool GetBinFile(string cmd, string filePath, out string Msg)
        {
            Msg = "";
            try
            {
                string url = string.Format("http://127.0.0.1:{0}{1}", iPort, cmd);

                LoggerAI.LogDetail("发送请求:" + url);
                //创建HttpWebRequest类的实例
                HttpWebRequest req = null;
                req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.Timeout = 10000; // 设置请求超时时间（毫秒）
                //发送请求到服务器。获取服务器响应。
                HttpWebResponse rsp = (HttpWebResponse)req.GetResponse();
                LoggerAI.LogDetail("返回结果状态码:" + ((int)rsp.StatusCode).ToString());
                byte[] data = ReadStream(rsp.GetResponseStream());
              
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                    {
                        binaryWriter.Write(data);
                    }
                }
                return true;
            }
          
            catch (Exception ex)
            {
                Msg = "请求异常:" + ex.Message;
                LoggerAI.LogError(Msg);
                return false;
            }
        }

        /// <summary>
        /// Same contract as GetResult, but for a POST with a JSON body; an empty request sends the
        /// POST without writing a body.
        /// </summary>
        private bool PostRequest(string cmd, string request, out string response)
        {
            response = "";
            try
            {
                string url = string.Format("http://localhost:{0}{1}", iPort, cmd);

                LoggerAI.LogDetail("发送请求:" + url + " 请求数据:" + request);
                //创建HttpWebRequest类的实例
                HttpWebRequest req = null;
                req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "application/json";
                req.Accept = "application/json";
                req.Timeout = 10000; // 设置请求超时时间（毫秒）
                //设置HttpWebRequest实例对象的身体数据为当前的JSON
                if (request != "")
                {
                    using (Stream requestStream = req.GetRequestStream())
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(request);
                        requestStream.Write(bytes, 0, bytes.Length);
                    }
                }
                //发送请求到服务器。获取服务器响应。
                HttpWebResponse rsp = (HttpWebResponse)req.GetResponse();
                byte[] data = ReadStream(rsp.GetResponseStream());
                response = Encoding.UTF8.GetString(data);
                LoggerAI.LogDetail("返回结果状态码:" + ((int)rsp.StatusCode).ToString() + "返回内容:" + response);
                return true;
            }
            catch (WebException ex)
            {
                HttpWebResponse errorResponse = (HttpWebResponse)ex.Response; // 强制转换响应对象

                if (errorResponse == null)
                {
                    response = "请求异常:" + ex.Message;
                    LoggerAI.LogInfo(response);
                    return false;
                }
                using (StreamReader reader = new StreamReader(errorResponse.GetResponseStream(), Encoding.UTF8))
                {
                    response = reader.ReadToEnd(); // 读取错误返回体
                }
                LoggerAI.LogInfo("返回结果状态码:" + ((int)errorResponse.StatusCode).ToString() + "返回内容:" + response);
                return true;
            }
            catch (Exception ex)
            {
                response = "请求异常:" + ex.Message;
                LoggerAI.LogError(response);
                return false;
            }
        }

        /// <summary>
        /// Sends the file as one multipart part named study with its original file name. It returns
        /// true only when the service answers with a success status, and the response body is not
        /// read.
        /// </summary>
        private bool PostBinFile(string filePath,out string Msg)
        {
            string url = string.Format("http://127.0.0.1:{0}/dynamic-mappings/import/metadata", iPort);
            try
            {
                LoggerAI.LogDetail("发送请求:" + url + " 文件地址:"+filePath);
                //创建HttpWebRequest类的实例
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.ContentType = "multipart/form-data; boundary=---------------------------12345";
                using (Stream requestStream = req.GetRequestStream())
                {
                    // 写入表单数据
                    using (FileStream fileStream = File.OpenRead(filePath))
                    {
                        byte[] boundaryBytes = Encoding.ASCII.GetBytes($"-----------------------------12345\r\n");

                        byte[] fileFormDataHeader = Encoding.ASCII.GetBytes($"Content-Disposition: form-data; name=\"study\"; filename=\"{Path.GetFileName(filePath)}\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                        // The closing delimiter ends with -- to mark the end of the form.
                        byte[] trailingBytes = Encoding.ASCII.GetBytes($"\r\n-----------------------------12345--\r\n");
                        requestStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                       requestStream.Write(fileFormDataHeader, 0, fileFormDataHeader.Length);

                        // 写入文件内容
                  
                         byte[] fileBuffer = new byte[4096];
                         int bytesRead;
                     // The file is copied in 4 KB chunks rather than loaded whole.
                     while ((bytesRead = fileStream.Read(fileBuffer, 0, fileBuffer.Length)) > 0)
                    {
                    requestStream.Write(fileBuffer, 0, bytesRead);
                    }

                        // 写入表单结束符
                        requestStream.Write(trailingBytes, 0, trailingBytes.Length);
                    }
                }

                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                Msg = "";
                LoggerAI.LogDetail("返回响应码:" + ((int)response.StatusCode).ToString());
                return true;
            }

            catch (WebException ex)
            {
                HttpWebResponse errorResponse = (HttpWebResponse)ex.Response; // 强制转换响应对象

                if (errorResponse == null)
                {
                    Msg = "请求异常:" + ex.Message;
                    LoggerAI.LogInfo(Msg);
                  
                }
                else
                {
                    Msg = "返回结果状态码:" + ((int)errorResponse.StatusCode).ToString();
                    LoggerAI.LogInfo(Msg);
                }
                return false;
            }
        }

        /// <summary>
        /// Collects the whole stream into one array; a Read that returns 0 ends the loop.
        /// </summary>
        private byte[] ReadStream(Stream stream)
        {
            List<byte> lstByte = new List<byte> { };
            byte[] bytes = new byte[1024 ];
            int length = stream.Read(bytes, 0, 1000);
            while (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    lstByte.Add(bytes[i]);
                }
                length = stream.Read(bytes, 0, 1000);
            }
            return lstByte.ToArray();
        }


        /// <summary>
        /// Watchdog running on a background task. Each pass kills any running engine process,
        /// starts a fresh one and blocks in RunProc until it exits, so an engine that stops is
        /// restarted. The loop ends only when ExitFlag is true after a pass.
        /// </summary>
        private static void ListenPorc()
        {
            Task.Factory.StartNew(() =>
            {
                int iCount = 0;
                while(!ExitFlag)
                {
                    try
                    {
                        iCount++;
                        LoggerAI.LogDetail(string.Format("程序第{0}次启动......", iCount));
                        // Killing first also removes an engine left running from earlier, so only
                        // the instance started here is watched.
                        KillProc();
                        RunProc();
                    }
                    catch (Exception ex)
                    {
                        LoggerAI.LogError("进程监听发生异常:" + ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Starts the engine from the SDK folder, with that folder as working directory, and waits
        /// for it to exit. A failed start returns at once; an exception pauses one second before
        /// the watchdog tries again.
        /// </summary>
        private static void RunProc()
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = Path.Combine(Application.StartupPath, SdkDir, SDKFile + ".exe"),                
                    UseShellExecute = false,
                    WorkingDirectory = Path.Combine(Application.StartupPath, SdkDir),
                    CreateNoWindow = false
                };

                // 创建进程对象
                Process process = new Process { StartInfo = startInfo };



                // 启动进程
                if (!process.Start())
                {
                    LoggerAI.LogError("启动进程失败......");
                    return;
                }

                process.WaitForExit();
                Thread.Sleep(100);

            }
          
            catch (Exception ex)
            {
                LoggerAI.LogError("运行异常:" + ex.Message);
                Thread.Sleep(1000);
            }
        }

        private static void KillProc()
        {
            try
            {
                // Processes are matched by the lowercase executable name without extension; each
                // is killed and waited for before RunProc launches a new one.
                Process[] procs = Process.GetProcessesByName(SDKFile.ToLower());
                foreach (Process procSingle in procs)
                {
                    procSingle.Kill();
                    procSingle.WaitForExit();
                    procSingle.Dispose();
                }
            }
            catch (Exception ex)
            {
                LoggerAI.LogError("关闭正在运行的畅识AI进程发生异常:" + ex.Message);
            }
        }

    }


}
