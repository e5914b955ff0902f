/*
 * Wraps a recognition server that runs as a local process behind the ISession interface and talks
 * to it with JSON over HTTP. Init finds or unpacks the server build through DownloadServer and
 * starts its executable if no process of that name is running. It then closes any earlier session,
 * calls /init, and queues image downloads from a saved match task. Every remote call goes through
 * Post or Get, which pick a per-endpoint timeout, run the request on a worker task, unwrap the
 * response envelope and turn non-zero codes into exceptions. AutoDetect stores the session id that
 * SetFeedBack sends back, and two flags stop setup calls from repeating until AutoDetect clears
 * the camera flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using K.AiService.dtos;
using K.AiService.exceptions;
using K.AiService.helpers;
using K.Core;
using K.Core.Common;
using K.Core.Extensions;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;

namespace K.AiService
{
    /// <summary>
    /// Session state lives in the fields below: _sessionId links AutoDetect to SetFeedBack, and
    /// _serverVersion links DownloadServer to StartServer.
    /// </summary>
    class YuanMang : ISession
    {
        private const string DeviceType = "1";
        private const string DeviceName = "元芒";
        /// <summary>
        /// Static, so Init calls from every instance of this class are serialized, while the flags
        /// checked inside the lock belong to each instance.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Set after a successful SetCamera or ReCamera call; AutoDetect clears it when the camera
        /// is reported invalid, so the reopen request is actually sent.
        /// </summary>
        private bool _isSetCameraId = false;
        /// <summary>
        /// Becomes true only after /init succeeds; later Init and InitAi calls then skip /init but
        /// still make sure the server process is running.
        /// </summary>
        private bool _isInit = false;

        /// <summary>
        /// Prepended by Post and Get to any path that does not already start with it.
        /// </summary>
        private const string UrlPrefix = "http://localhost:3000/api/ace-kg";
        private const int CameraIndex = 0;
        private const string Tenant = "tenant-placeholder";
        private const string AiName = "yuanmang";
        /// <summary>
        /// Relative to a version folder, giving
        /// BaseDirectory\yuanmang\&lt;version&gt;\wmpos-vue\wmdigit-aceKG-server.exe.
        /// </summary>
        private const string ExeName = @"wmpos-vue\wmdigit-aceKG-server.exe";
        /// <summary>
        /// Process name used both to avoid starting a second server and to find running servers to
        /// kill before unpacking.
        /// </summary>
        private const string ProcessName = "wmdigit-aceKG-server";

        private readonly string _posCode;
        private readonly IDataService _dataService;
        private string _sessionId;
        private string _serverVersion;

        /// <summary>
        /// Folder that ExportLearningData copies exported files into; it is also passed on through
        /// GetAiType.
        /// </summary>
        private string ExportPath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"AI_exportdata\YM");
        
        /// <summary>
        /// Match result task file, written by AIImagesAdaptor and read back by LoadAiMatchImages
        /// during Init.
        /// </summary>
        private string MatchTaskPath =Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"AIMatchTask", "AiImageTask.json");

        private string  Extension = "";
        /// <summary>
        /// Folder where downloaded match pictures are saved, one file per product number.
        /// </summary>
        private string MatchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"kpos_aipic");
        
        //设置不同接口超时时间
        private readonly Dictionary<string, int> _timeoutDict = new Dictionary<string, int>();
        /// <summary>
        /// Only 32-character device ids are shortened to characters 8 to 23, so
        /// "0123456789abcdef0123456789abcdef" becomes "89abcdef01234567"; ids of any other length
        /// pass through unchanged.
        /// </summary>
        public YuanMang(YuanMangParam param)
        {
            _posCode = param.DeviceId;
            if (_posCode.Length == 32)
            {
                _posCode = _posCode.Substring(8, 16);
            }
            _dataService = param.DataService;
            // Timeouts are in milliseconds and keyed by the short path as callers pass it: /init
            // gets four minutes, camera setup 30 s, data transfer and batch matching 100 s,
            // detection and feedback 3 s. Paths not listed fall back to 5000 ms in Post and Get.
            _timeoutDict.Add("/init", 4 * 60 * 1000);
            _timeoutDict.Add("/initPos", 60 * 1000);
            _timeoutDict.Add("/probation", 60 * 1000);
            _timeoutDict.Add("/setCameraId", 30 * 1000);
            _timeoutDict.Add("/exportData", 100 * 1000);
            _timeoutDict.Add("/importData", 100 * 1000);
            _timeoutDict.Add("/autoDetect", 3 * 1000);
            _timeoutDict.Add("/setFeedBack", 3 * 1000);
            _timeoutDict.Add("/batchMatchImages", 100 * 1000);
        }
        /// <summary>
        /// Reports capabilities to the caller: binding is required and a trial is offered. The
        /// export and match folders are handed over so callers use the same paths as this class.
        /// </summary>
        public AiType GetAiType()
        {
            return new AiType
            {
                Name = DeviceName,
                Type = DeviceType,
                BindMessage = "请输入元芒激活码",
                IsMustBind = true,
                ScaleType = "",
                SupportTrial = true,
                TrialMessage = new List<string> { "[元芒]算法支持免激活试用15天!", "一台设备仅支持试用1次!", "到期后,如需继续使用,请联系服务商购买激活码!" },
                IsShare = false,
                SupportCondiction = false,
                SupportDownload = true,
                SupportUpload = true, // 是否支持上传
                SupportClear = true,
                SupportDelete = true,
                SupportExport = true,
                SupportImport = true,
                SupportManage = true,
                SupportAiPic = true,
                ExportPath = ExportPath,
                MatchPath = MatchPath,
                Extension = Extension
            };
        }

        public void Init()
        {
            lock (Lock)
            {
                try {
                    // Both run on every call, even after initialization, so a server process that
                    // has exited is started again.
                    DownloadServer();
                    StartServer();
                    if (_isInit)
                    {
                        return;
                    }
                    //先关闭之前可能的连接
                    try
                    {
                        // Any earlier server session is closed first; a failure here is only
                        // logged, so /init still runs.
                        Close();
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog("关闭程序",nameof(Close),ex);
                    }
                    // Uses the four-minute /init timeout; if it throws, _isInit stays false and
                    // the next Init tries again.
                    Post<object>("/init", null);
                    _isInit = true;
                    // Runs after the flag is set; its own errors are logged and never make Init
                    // fail.
                    LoadAiMatchImages();
                }
                catch (Exception ex) {
                    // Logs and rethrows, so callers still receive the original exception.
                    Log.WriteLog("初始化异常",ex.Message);
                    throw;
                }
            }
        }

        private void LoadAiMatchImages()
        {
            try
            {
                // Images are loaded only when picture display is switched on and a task file from
                // an earlier AIImagesAdaptor run exists.
                if (GlobalClass.IsShowPic == "1")
                {
                    if (File.Exists(MatchTaskPath))
                    {
                        AIImagesAdaptorByTask(MatchTaskPath);
                    }
                    else
                    {
                        Log.WriteLog("缺少任务文件，需要先点击Ai图片匹配。","");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("加载图片异常",ex.Message);
            }
        }

        /// <summary>
        /// Lighter variant of Init: no download, no closing of an old session, no image loading and
        /// no lock.
        /// </summary>
        public void InitAi()
        {
            StartServer();
            if (_isInit)
            {
                return;
            }
            Post<object>("/init", null);
            _isInit = true;
        }

        /// <summary>
        /// Sends /setCameraId at most once, until AutoDetect clears the flag after a camera error.
        /// </summary>
        public void SetCamera(int cameraIndex)
        {
            if (_isSetCameraId)
            {
                return;
            }
            var req = new
            {
                cameraId = 0
            };
            Post<object>("/setCameraId", req);
            _isSetCameraId = true;
        }

        /// <summary>
        /// The reopen runs on a worker task, so the caller, such as the camera error path in
        /// AutoDetect, returns at once.
        /// </summary>
        public void ReCamera(int cameraIndex)
        {
            /*启动任务，根据结果无返回*/
            Task.Factory.StartNew(() =>
            {
                if (_isSetCameraId)
                {
                    return;
                }
                var req = new
                {
                    cameraId = 0
                };
                Post<object>("/reopenCamera", req);
                _isSetCameraId = true;
            });
        }

        /// <summary>
        /// Binds this device using the fixed tenant, the possibly shortened device code from the
        /// constructor and the caller's SnNo.
        /// </summary>
        public void InitPos(InitPOSDto dto)
        {
            var req = new
            {
                tenant = Tenant,
                posCode = _posCode,
                snNo = dto.SnNo
            };
            Post<object>("/initPos", req);
        }

        /// <summary>
        /// The server answers with a local file path; that file is read from disk here and returned
        /// as Base64 with code "0".
        /// </summary>
        public ScaleBitmapDto GetScaleBitmap()
        {
            var result = Get<YuanMangScaleBitMapDto>("/getScaleBitmap", null);
            return new ScaleBitmapDto
            {
                Code = "0",
                ImageBase64 = Convert.ToBase64String(File.ReadAllBytes(result.RawPath))
            };
        }

        public ScaleSettingDto GetScaleSetting()
        {
            var result = Get<YuanMangScaleSetting>("/getScaleSetting", null);
            return new ScaleSettingDto
            {
                X = result.X,
                Height = result.Height,
                Width = result.Width,
                Y = result.Y
            };
        }

        /// <summary>
        /// Zero coordinates are raised to 1 before checking, and the region must fit a 640 by 480
        /// frame. X=600 with Width=50 gives 650 and throws. X=0 with Width=640 becomes 1+640=641
        /// and also throws.
        /// </summary>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            if (dto.X == 0)
            {
                dto.X = 1;
            }
            if (dto.Y == 0)
            {
                dto.Y = 1;
            }
            if (dto.X == 0 || dto.Y == 0)
            {
                throw new Exception("起始坐标必须大于0");
            }
            if (dto.Width == 0 || dto.Height == 0)
            {
                throw new Exception("宽度或者高度必须大于0");
            }
            if (dto.X + dto.Width > 640)
            {
                throw new Exception($"起始坐标加宽度不能大于640,当前x:{dto.X},width:{dto.Width}");
            }
            if (dto.Y + dto.Height > 480)
            {
                throw new Exception($"起始坐标加高度不能大于480,当前y:{dto.Y},width:{dto.Height}");
            }
            var request = new YuanMangScaleSetting
            {
                X = dto.X,
                Height = dto.Height,
                Width = dto.Width,
                Y = dto.Y
            };
            Post<object>("/saveScaleSetting",request);
        }

        /// <summary>
        /// Uses a 3 s timeout. A null ProductCode yields an empty result with no code set and
        /// leaves the previous session id in place.
        /// </summary>
        public AutoDetectDataDto AutoDetect()
        {
           
            try
            {
                var result = Post<YuanMangDetectDto>("/autoDetect", null);
                if (result.ProductCode == null)
                {
                    return new AutoDetectDataDto();
                }
                // Saved for SetFeedBack, which reports the chosen product against this detection.
                _sessionId = result.SessionId;
                // Product codes arrive comma-separated; empty parts are dropped and each remaining
                // code gets score 1, so "A01,,B02" gives the items A01 and B02.
                return new AutoDetectDataDto
                {
                    Code = "0",
                    Items = result.ProductCode.Split(',').Where(x => !string.IsNullOrEmpty(x)).Select(x => new AutoDetectItem
                    {
                        Id = x,
                        Score = 1
                    }).ToList()
                };
            }
            catch (CameraNotInvalidException ce)
            {
                // Camera errors arrive here as their own type because Post unwraps task
                // exceptions. Clearing the flag lets ReCamera send /reopenCamera, and code "2"
                // reports the failure instead of throwing.
                _isSetCameraId = false;
                Log.WriteLog("摄像头识别异常",ce.Message,null);
                ReCamera(0);
                return new AutoDetectDataDto
                {
                    Code = "2",
                    Message = ce.Message
                };
            }
            catch (Exception ex)
            {
                // Any other failure, including an expired trial, is also turned into code "2" with
                // its message instead of being thrown.
                Log.WriteLog("AI识别异常",ex.Message,null);
                return new AutoDetectDataDto
                {
                    Code = "2",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Splits AICode on underscores: "123_Apple" gives Code "123" and ProductName "Apple". With
        /// more parts only the first two are used, so "1_a_b" gives the name "a". Without an
        /// underscore both fields get the whole code, and an empty or null AICode leaves the dto
        /// unchanged.
        /// </summary>
        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto)
        {
            var aiCode = dto.AICode;
            if (!string.IsNullOrEmpty(aiCode))
            {
                if (aiCode.Contains("_"))
                {
                    dto.Code = aiCode.Split('_')[0];
                    dto.ProductName = aiCode.Split('_')[1];
                }
                else
                {
                    dto.Code = aiCode;
                    dto.ProductName = aiCode;
                }
            }

            return dto;
        }

        public void SetFeedBack(SetFeedBackDto dto)
        {
            // Sends the session id from the last successful AutoDetect, or null if none has run
            // yet; isAddProduct false means no product is created by this call.
            var request = new
            {
                sessionId = _sessionId,
                productCode = dto.Code,
                productName = dto.ProductName,
                isAddProduct = false
            };
            Post<object>("/setFeedBack", request);
        }

        public void UnBindPos(UnBindPosDto dto)
        {
            var request = new
            {
                tenant = Tenant,
                snNo = dto.SnNo
            };
            Post<object>("/unBindPos",request);
        }

        public DeviceInfoDto GetDeviceInfo()
        {
            // Maps /getPosInfo into the caller's shape and adds the device code and activation
            // code as display rows.
            var result = Get<YuanMangPosInfo>("/getPosInfo", null);
            return new DeviceInfoDto
            {
                PosCode = result.PosCode,
                SnCode = result.SnNo,
                Tenant = result.Tenant,
                BranchNo = result.SnNo,
                ShowInfos = new List<AiShowInfo>
                {
                    new AiShowInfo
                    {
                        Key = "设备编号",
                        Value = result.PosCode
                    },
                    new AiShowInfo
                    {
                        Key = "激活密钥",
                        Value = result.SnNo
                    }
                }
            };
        }

        /// <summary>
        /// Used by Init to end any earlier session; Init logs its errors instead of passing them
        /// on.
        /// </summary>
        private void Close()
        {
            Get<object>("/close", null);
        }

        /// <summary>
        /// Starts the trial period, with the 60 s timeout.
        /// </summary>
        public void Trial()
        {
            Post<object>("/probation", null);
        }

        /// <summary>
        /// Blocks the calling thread until the request finishes, even though it runs on a worker
        /// task. The timeout is looked up with the short path before the prefix is added, so
        /// "/init" maps to 240000 ms and an unlisted path such as "/saveScaleSetting" maps to 5000
        /// ms.
        /// </summary>
        private T Post<T>(string url, object payload)
        {
            T data = default(T);
           
            int timeOut = 5000;
            if (_timeoutDict.ContainsKey(url))
                timeOut = _timeoutDict[url];
            try
            {
                var task = Task.Factory.StartNew(() =>
                {
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }
                    if (payload == null)
                    {
                        // A null payload is sent as an empty JSON object, "{}".
                        payload = new object();
                    }
                    var parameter = JsonConvert.SerializeObject(payload);
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.Timeout = timeOut;
                    // Length is the UTF-8 byte count rather than the character count, so non-ASCII
                    // product names are measured correctly.
                    request.ContentLength = Encoding.UTF8.GetByteCount(parameter);
                    Log.WriteLog("元芒请求地址:" + url , "请求参数:" + parameter);
                    using (var st = request.GetRequestStream())
                    {
                        st.Write(Encoding.UTF8.GetBytes(parameter), 0, Encoding.UTF8.GetByteCount(parameter));
                        st.Close();
                    }
                    var result = string.Empty;
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        // Only a 200 response body is read; for any other status, result stays
                        // empty.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (var stream = response.GetResponseStream())
                            {
                                if (stream != null)
                                    using (var sr = new StreamReader(stream, Encoding.UTF8))
                                    {
                                        result = sr.ReadToEnd();
                                    }
                            }
                        }
                    }

                    Log.WriteLog("元芒响应参数" , (result??""));
                    // Every reply is an envelope with Code, Msg and Data; only Data is returned to
                    // the caller.
                    var response1 = JsonConvert.DeserializeObject<YuanMangRequestDto<T>>(result);
                    if (response1.Code != 0)
                    {
                        // These codes mean the camera is unusable, and AutoDetect catches this
                        // type to reopen the camera.
                        if (response1.Code == 2002 || response1.Code == -2003)
                        {
                            throw new CameraNotInvalidException(response1.Msg);
                        }

                        // The codes -2001 and -4009 become a fixed message, and the server's Msg
                        // is not used.
                        if (response1.Code == -2001 || response1.Code == -4009)
                        {//算法过期
                            throw new TrialPeriodExpiredException("算法试用到期！\r\n如需继续使用，请联系软件服务商购买激活码！");
                        }

                        // Any other non-zero code carries the server's own message.
                        throw new Exception(response1.Msg);
                    }

                    return response1.Data;
                }).ContinueWith(t =>
                {
                    // Rethrows the inner exception so that the continuation faults with the
                    // original error instead of a nested AggregateException.
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                        {
                            throw t.Exception.InnerException;
                        }

                        throw t.Exception;
                    }
                    if (t.IsCompleted)
                        data = t.Result;
                });
                
                // Waiting on the continuation throws an AggregateException around whatever the
                // continuation threw; the catch below unwraps one level, so callers see the server
                // error type itself.
                task.Wait();
                return data;
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                throw;
            }
        }

        /// <summary>
        /// Always throws: this device type has no built-in scale setting screen.
        /// </summary>
        public void OpenScaleSetting()
        {
            throw new Exception("元芒不支持原生秤盘设置");
        }

        /// <summary>
        /// Same flow as Post, but parameters go into the query string and every non-zero code
        /// becomes a plain Exception, with no camera or trial mapping.
        /// </summary>
        private T Get<T>(string url, Dictionary<string, string> param)
        {
            T data = default(T);
            int timeOut = 5000;
            if (_timeoutDict.ContainsKey(url))
                timeOut = _timeoutDict[url];
            try
            {
                var task = Task.Factory.StartNew(() =>
                {
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }

                    if (param == null)
                    {
                        param = new Dictionary<string, string>();
                    }
                    // Existing query values are kept, and entries from param override keys with
                    // the same name; every call in this class passes null, so the query stays
                    // empty.
                    var builder = new UriBuilder(url);
                    var dic = HttpUtility.ParseQueryString(builder.Query);
                    foreach (var keyValue in param)
                    {
                        dic[keyValue.Key] = keyValue.Value;
                    }

                    builder.Query = dic.ToString();
                    var request = (HttpWebRequest)WebRequest.Create(builder.ToString());
                    request.Method = "GET";
                    request.ContentType = "application/json";
                    request.Timeout = timeOut;
                    
                    Log.WriteLog("元芒请求地址:" + url, "");
                    var result = string.Empty;
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (var stream = response.GetResponseStream())
                            {
                                if (stream != null)
                                    using (var sr = new StreamReader(stream, Encoding.UTF8))
                                    {
                                        result = sr.ReadToEnd();
                                    }
                            }
                        }
                    }

                    Log.WriteLog("元芒响应参数" , (result??""));
                    var response1 = JsonConvert.DeserializeObject<YuanMangRequestDto<T>>(result);
                    if (response1.Code != 0)
                    {
                        throw new Exception(response1.Msg);
                    }

                    return response1.Data;
                }).ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                        {
                            throw t.Exception.InnerException;
                        }

                        throw t.Exception;
                    }
                    if (t.IsCompleted)
                        data = t.Result;
                });
                task.Wait();
                return data;
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                throw;

            }
        }

        /// <summary>
        /// Decides which server version runs and sets _serverVersion for StartServer. Without a
        /// file path from the data service it falls back to the highest installed version.
        /// Otherwise the version is the last underscore segment of the file name, so
        /// "yuanmang_2.3.1.zip" gives "2.3.1".
        /// </summary>
        private void DownloadServer()
        {
            var result = _dataService.ExternalPath(new ExternalPathRequest
            {
                Category = "ai",
                Type = AiName,
                Token = GlobalClass.User.Token
            });
            // A failed lookup aborts Init with an exception.
            if (result.Code != 0)
            {
                throw new Exception("获取Ai服务路径出错");
            }

            if (string.IsNullOrEmpty(result.Data?.FilePath))
            {
                //获取最大版本的服务
                var version = GetMaxServerVersionInPath();
                if (!version.IsNullOrEmpty()) //正常情况下返回不可能为空
                {
                    _serverVersion = version;
                }
                else
                {
                    // No usable installed version exists yet, so Init fails and can be retried
                    // later.
                    throw new Exception("正在下载Ai服务,请稍候重试");
                }
            }
            else
            {
                var filePath = result.Data.FilePath;
                var fileName = Path.GetFileName(filePath);
                var fileNameWithoutEx = Path.GetFileNameWithoutExtension(filePath);
                var version = fileNameWithoutEx.Split('_').LastOrDefault();
                _serverVersion = version;
                Log.WriteLog("服务文件解析完毕","路径:"+filePath + ",版本:" +version);
                if (version == null)
                {
                    version = "1.0.0";
                }

                // The package is kept under BaseDirectory\yuanmang with its original file name.
                var dest = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, fileName);
                if (!Directory.Exists(Path.GetDirectoryName(dest)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                }

                // If the source file cannot be found, nothing is copied, but _serverVersion is
                // already set, so StartServer can still use an earlier unpack of that version.
                if (!File.Exists(filePath))
                {
                    return;
                }

                // An existing copy with the same name is kept as it is, not refreshed.
                if (!File.Exists(dest))
                {
                    File.Copy(filePath, dest);
                }
                Log.WriteLog("拷贝文件完成","目标文件:"+dest);
                // Packages that are not zip files stop after the copy.
                if (Path.GetExtension(dest) != ".zip")
                {
                    return;
                }
                var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, version);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // This version is already unpacked, so there is no extraction and no process kill.
                if (File.Exists(Path.Combine(path, "wmpos-vue", "wmdigit-aceKG-server.exe")))
                {
                    return;
                }
                Log.WriteLog("开始解压文件","解压地址:"+path);
                // Running server processes are stopped before extracting into the version folder.
                foreach (var proc in Process.GetProcessesByName(ProcessName))
                {
                    proc.Kill();
                }
                Log.WriteLog("结束进程结束", "");
                KmZip.UnZip(dest, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, version), "");
                Log.WriteLog("解压结束", "");
            }
        }

        /// <summary>
        /// Starts the executable for _serverVersion only if it exists and no process with the
        /// server name is running, so a server that is already running is left alone whatever its
        /// version.
        /// </summary>
        private void StartServer()
        {
            if (string.IsNullOrEmpty(_serverVersion))
            {
                return;
            }
            var server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, _serverVersion, ExeName);
            if (string.IsNullOrEmpty(_serverVersion))
            {
                server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, _serverVersion, ExeName);
            }
            if (!File.Exists(server)) return;
            Process[] processList = Process.GetProcessesByName(ProcessName);
            if (processList.Length == 0)
                Process.Start(server);
        }
        /// <summary>
        /// Both branches report Status true whenever the server call does not throw.
        /// </summary>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            if (string.IsNullOrEmpty(dto.AICode))//如果无aicode 则为清除
            {
                return ClearTrainedData();
            }
            return SetNoRecommend(dto.AICode);
        }

        private  LearningOperateDto SetNoRecommend(string code)//设置不推荐
        {
            var request = new
            {
                productCode = code
            };
            // The Data in the server reply is ignored; any error comes out of Post as an
            // exception.
            Post<YuanMangScaleSetting>("/setNoRecommend", request);
            return new  LearningOperateDto()
            {
                Status = true
            };
        }

        private LearningOperateDto ClearTrainedData()
        {
            // Uses GET and the 5000 ms default timeout.
            Get<YuanMangScaleSetting>("/clearTrainedData", null);
            return new LearningOperateDto()
            {
                Status = true
            };

        }

        /// <summary>
        /// The server exports to a file and returns its path as Data; that file is copied into
        /// ExportPath, overwriting a file with the same name. Any failure, including a failed
        /// request, is replaced by one generic message.
        /// </summary>
        public LearningOperateDto ExportLearningData()
        {
             try
            {
                if (!Directory.Exists(ExportPath))
                {
                    Directory.CreateDirectory(ExportPath);
                }
        
                var file = Get<object>("/exportData", null);
                
                var filepath = file.ToString();
                Log.WriteLog("下载成功，开始复制到本地...", "");
                var fileName=Path.Combine(ExportPath,Path.GetFileName(filepath));
                File.Copy(filepath, fileName, true);
                Log.WriteLog("复制成功："+fileName, "");
                return new LearningOperateDto()
                    {Status = true, FilePath = fileName};
            }
            catch (Exception)
            {
                throw new Exception("导出文件失败！");
            }
        }

        public LearningOperateDto ImportLearningData(string file)
        {
            // Passes the caller's file path straight to the server, with the 100 s timeout.
            var request = new
            {
                filePath = file
            };
            Post<object>("/importData", request);
            return new LearningOperateDto
            {
                Status = true
            };
        }

        public void AIManage()
        {
            // Calls /openSettings; the returned data is not used.
            var result = Get<object>("/openSettings", null);
        }

        /// <summary>
        /// Batch matching round trip: the product list is written as JSON next to the task file and
        /// the server is given that path. The result file it returns becomes AiImageTask.json,
        /// which then drives the image download with reAdaptor set.
        /// </summary>
        public void AIImagesAdaptor(List<K.Model.Responses.AiItem> aiItems)
        {
            var dirName = Path.GetDirectoryName(MatchTaskPath);
            
            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }
            var path = Path.Combine(dirName, "batchMatchImages.json");
            // Deleting first makes AppendAllText write a fresh file instead of adding to an old
            // list.
            if (File.Exists(path)) {File.Delete(path);}
            var itemList = new AiItemDto();
            foreach (var item in aiItems)
            {
                itemList.ProductList.Add(new dtos.AiItem
                {
                    ProductName = item.name,
                    ProductNumber = item.key
                });
            }

            var str = JsonConvert.SerializeObject(itemList);
            File.AppendAllText(path, str);

            var request = new
            {
                jsonPath = path
            };

            // The 100 s timeout applies, and the call blocks until the server returns the result
            // path.
            var result = Post<YuanMangMatchDto>("/batchMatchImages", request);
            var resultPath = result.Path;
            Log.WriteLog("匹配成功，开始复制到本地...", "");
            File.Copy(resultPath,MatchTaskPath,true);
            Log.WriteLog("复制成功，开始创建下载任务，任务文件："+MatchTaskPath, "");
            AIImagesAdaptorByTask(MatchTaskPath, true);
        }

        public void AIImagesAdaptorByTask(string path, bool reAdaptor=false)
        {
            // Returns before any image is downloaded, because the helper does its work in the
            // background.
            AiDownLoadHelper.DownLoadImages(path, MatchPath, reAdaptor);
        }

        /// <summary>
        /// Same file preparation as AIImagesAdaptor but into productlist.json, and the server's
        /// reply is ignored; /preLearning is not in the timeout table, so it gets 5000 ms.
        /// </summary>
        public void PreLearning(List<K.Model.Responses.AiItem> aiItems)
        {
            var dirName = Path.GetDirectoryName(MatchTaskPath);

            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }

            var path = Path.Combine(dirName, "productlist.json");
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            var itemList = new AiItemDto();
            foreach (var item in aiItems)
            {
                itemList.ProductList.Add(new dtos.AiItem
                {
                    ProductName = item.name,
                    ProductNumber = item.key
                });
            }

            var str = JsonConvert.SerializeObject(itemList);
            File.AppendAllText(path, str);

            var request = new
            {
                jsonPath = path
            };

            Post<object>("/preLearning", request);
        }

        /// <summary>
        /// Picks the highest version folder under the server directory that contains the exe.
        /// Folder names must have 3 or 4 dot-separated parts. Numeric names are compared part by
        /// part, so "1.10.0" sorts above "1.9.0".
        /// </summary>
        private string GetMaxServerVersionInPath()
        {
            var serverPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName);//server的路径，子目录数则是版本列表
            // Directory.GetDirectories throws if this folder does not exist yet, which makes
            // DownloadServer and therefore Init fail.
            var versionPaths = Directory.GetDirectories(serverPath);//子目录
            string maxVersion = "0.0.0";//获取的最大版本
            foreach(var path in versionPaths)//添加子目录大于0 排序取最大值 对最大值检测文件是否存在，如果不存在，循环次大值检测
            {
                var name = Path.GetFileName(path);
                if(name==null)
                {
                    continue;
                }
                else
                {
                    if(name.Split('.').Length!=3 && name.Split('.').Length != 4)
                    {
                        continue;
                    }
                    else
                    {
                        // Only a larger version whose folder holds the exe replaces the current
                        // best. A newer folder without the exe therefore never hides an older
                        // complete one, whatever the directory order.
                        if(CompareVersionName(name, maxVersion)>0)
                        {
                            var file = Path.Combine(serverPath, name, ExeName);
                            if (File.Exists(file))
                            {
                                maxVersion = name;
                            }
                        }
                    }
                }
            }
            Log.WriteLog("GetMaxServerVersionInPath","获取本地最大版本:"+maxVersion);
            // "0.0.0" means no folder qualified, which is reported as an empty string.
            return maxVersion == "0.0.0" ? "" : maxVersion;
        }

        /// <summary>
        /// Falls back to ordinal string order when either name is not a valid Version; for example
        /// "1.2.x" against "0.0.0" is positive because '1' sorts after '0'.
        /// </summary>
        private static int CompareVersionName(string a, string b)
        {
            Version va, vb;
            if (Version.TryParse(a, out va) && Version.TryParse(b, out vb))
            {
                return va.CompareTo(vb);
            }
            return string.Compare(a, b, System.StringComparison.Ordinal);
        }
    }
}
