using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using K.AiService.dtos;
using K.AiService.exceptions;
using K.AiService.helpers;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace K.AiService
{
    /// <summary>
    /// Session for the local recognition plug-in that takes every command as one JSON POST to
    /// 127.0.0.1:5567/cmd/. The reply names the same cmd, status 0 means success, and data may come
    /// as an object or as a JSON string.
    /// </summary>
    class ShiFang : ISession
    {
        private const string DeviceType = "3";
        private const string DeviceName = "食方";
        private const string Url = "http://127.0.0.1:5567/cmd/";
        /// <summary>
        /// The plug-in's app credential; nothing in the repo holds it, so it stays a placeholder.
        /// </summary>
        private const string AppAuth = "YOUR_APP_AUTH";
        /// <summary>
        /// Relative to the app base directory.
        /// </summary>
        private const string ExeName = @"ScaleAIFileSF\SFScalePlugin.exe";
        private const string ProcessName = "SFScalePlugin";
        private const int MatchCount = 5;
        /// <summary>
        /// Static, so Init is serialised across every ShiFang instance.
        /// </summary>
        private static readonly object Lock = new object();

        private readonly string _companyName;
        private readonly string _branchName;
        private readonly string _posId;
        /// <summary>
        /// Taken from the latest RECOGNIZE reply and sent back with CONFIRM.
        /// </summary>
        private string _requestId;
        /// <summary>
        /// Set only after INITAI succeeds, so a failed start is tried again.
        /// </summary>
        private bool _isInit;

        private string ExportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"AI_exportdata\SF");
        private string MatchTaskPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"AIMatchTask", "AiImageTask.json");
        private string MatchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"kpos_aipic");
        private string Extension = ".zip";

        public ShiFang(ShiFangParam param)
        {
            _companyName = param.CompanyName;
            _branchName = param.BranchName;
            _posId = param.PosId;
        }

        public AiType GetAiType()
        {
            return new AiType
            {
                Type = DeviceType,
                Name = DeviceName,
                BindMessage = "请输入食方激活码",
                IsMustBind = true,
                ScaleType = "",
                SupportTrial = true,
                TrialMessage = new List<string> { "[食方]算法支持免激活试用!", "到期后,如需继续使用,请联系服务商购买激活码!" },
                IsShare = false,
                SupportCondiction = false,
                SupportDownload = true,
                SupportUpload = true,
                SupportClear = true,
                SupportDelete = true,
                SupportExport = true,
                SupportImport = true,
                SupportManage = true,
                SupportAiPic = true,
                SupportScaleSetting = true,
                ExportPath = ExportPath,
                MatchPath = MatchPath,
                Extension = Extension
            };
        }

        /// <summary>
        /// Starts the plug-in when its exe is present and not yet running, then initialises it.
        /// </summary>
        public void Init()
        {
            lock (Lock)
            {
                var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExeName);
                // The process-name check keeps a second plug-in from starting when one is already
                // running.
                if (File.Exists(exe) && Process.GetProcessesByName(ProcessName).Length == 0)
                {
                    // Process.Start does not wait for the plug-in, and INITAI follows straight
                    // away with a 60-second timeout.
                    Process.Start(exe);
                }
                InitAi();
            }
        }

        public void InitAi()
        {
            if (_isInit)
            {
                return;
            }
            // Anonymous commands carry cmd as the enum. Send reads it back as an int, so enums
            // must serialise as numbers, which is Json.NET's default.
            Send(new { cmd = ShiFangServerCMDType.INITAI, appAuth = AppAuth, cameraId = 0, withPic = false, enableBaseLib = true }, 60);
            _isInit = true;
        }

        /// <summary>
        /// The plug-in opens its camera itself at INITAI; there is no command to choose one.
        /// </summary>
        public void SetCamera(int cameraIndex)
        {
        }

        public void InitPos(InitPOSDto dto)
        {
            // The licence entered as the SN is sent together with the company, branch and POS id
            // given at construction.
            Send(new ShiFangActiveDto
            {
                cmd = (int)ShiFangServerCMDType.ACTIVE,
                shopInfo = new ShiFangActiveShopInfo { Merchant = _companyName, ShopName = _branchName, PosNo = _posId, License = dto.SnNo }
            }, 60);
        }

        public ScaleBitmapDto GetScaleBitmap()
        {
            var reply = Send(new { cmd = ShiFangServerCMDType.GETONEPIC });
            // Img goes into ImageBase64 unchanged.
            return new ScaleBitmapDto { Code = "0", ImageBase64 = reply.Img };
        }

        public ScaleSettingDto GetScaleSetting()
        {
            throw new Exception("食方请使用原生秤盘设置");
        }

        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            throw new Exception("食方请使用原生秤盘设置");
        }

        /// <summary>
        /// The request id is kept for the next SetFeedBack.
        /// </summary>
        public AutoDetectDataDto AutoDetect()
        {
            var reply = Send(new ShiFangAiMatchingDto { Cmd = (int)ShiFangServerCMDType.RECOGNIZE, TopK = MatchCount });
            // Kept even when the candidate list is empty.
            _requestId = reply.RequestID;
            var list = DataAs<List<ShiFangDetectDto>>(reply.Data) ?? new List<ShiFangDetectDto>();
            // Confidence arrives as text, and a value that does not parse scores 0.
            return new AutoDetectDataDto
            {
                Code = "0",
                Items = list.Select(x => new AutoDetectItem
                {
                    Id = x.ProductCode,
                    Score = double.TryParse(x.Confidence, out var score) ? score : 0
                }).ToList()
            };
        }

        /// <summary>
        /// "123_Apple" gives code 123 and name Apple; without an underscore the code is both.
        /// </summary>
        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto)
        {
            var aiCode = dto.AICode;
            if (!string.IsNullOrEmpty(aiCode))
            {
                dto.Code = aiCode.Split('_')[0];
                dto.ProductName = aiCode.Contains("_") ? aiCode.Split('_')[1] : aiCode;
            }
            return dto;
        }

        public void SetFeedBack(SetFeedBackDto dto)
        {
            // Before any AutoDetect the request id is null.
            Send(new ShiFangAiMarkDto
            {
                Cmd = (int)ShiFangServerCMDType.CONFIRM,
                RequestId = _requestId,
                Plu = new ShiFangAiMatchingPlu { Code = dto.Code, Name = dto.ProductName }
            });
        }

        public void UnBindPos(UnBindPosDto dto)
        {
            Send(new { cmd = ShiFangServerCMDType.DEACTIVATE }, 60);
        }

        public DeviceInfoDto GetDeviceInfo()
        {
            var info = DataAs<ShiFangInitDto>(Send(new { cmd = ShiFangServerCMDType.ISACTIVE }).Data) ?? new ShiFangInitDto();
            var license = DataAs<ShiFangLicenseQueryDto>(Send(new { cmd = ShiFangServerCMDType.QUERYLICENSESTATE }).Data) ?? new ShiFangLicenseQueryDto();
            // Indexed by GetActiveState: 0 is not activated, 1 is trial, 2 is activated. Any other
            // value throws IndexOutOfRangeException.
            var states = new[] { "未激活", "试用中", "已激活" };
            return new DeviceInfoDto
            {
                DeviceType = DeviceType,
                SnCode = info.License,
                BranchNo = info.StoreNo,
                BranchName = _branchName,
                PosCode = _posId,
                ShowInfos = new List<AiShowInfo>
                {
                    new AiShowInfo { Key = "激活状态", Value = states[info.GetActiveState()] },
                    new AiShowInfo { Key = "激活密钥", Value = info.License },
                    new AiShowInfo { Key = "剩余天数", Value = license.RemainingDays.ToString() }
                }
            };
        }

        /// <summary>
        /// A licence already in trial (state 1) or active (state 2) needs no trial; otherwise a free
        /// trial is asked for, and a refusal means the trial is used up.
        /// </summary>
        public void Trial()
        {
            var license = DataAs<ShiFangLicenseQueryDto>(Send(new { cmd = ShiFangServerCMDType.QUERYLICENSESTATE }).Data) ?? new ShiFangLicenseQueryDto();
            // A trial with 0 days left still counts as running.
            if (license.State == 1 && license.RemainingDays >= 0)
            {
                return;
            }
            // State 2 is accepted only when ISACTIVE also reports Activated 1, and a missing reply
            // counts as 0.
            if (license.State == 2 && (DataAs<ShiFangInitDto>(Send(new { cmd = ShiFangServerCMDType.ISACTIVE }).Data)?.Activated ?? 0) == 1)
            {
                return;
            }
            try
            {
                Send(new { cmd = ShiFangServerCMDType.FREETRIAL });
            }
            catch (Exception e)
            {
                // Every failure, including a timeout, is reported as an expired trial.
                throw new TrialPeriodExpiredException("试用失败:" + e.Message);
            }
        }

        public void OpenScaleSetting()
        {
            Send(new { cmd = ShiFangServerCMDType.SHOWOPTIONWND });
        }

        /// <summary>
        /// Without an AI code every feature is removed (clear); otherwise only that product's.
        /// </summary>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            if (string.IsNullOrEmpty(dto.AICode))
            {
                Send(new { cmd = ShiFangServerCMDType.REMOVEFEATURE });
            }
            else
            {
                // Only the code before the first underscore is sent, e.g. "123_Apple" sends 123.
                Send(new ShiFangAiDeleteLerningDataDto { cmd = (int)ShiFangServerCMDType.REMOVEFEATURE, code = dto.AICode.Split('_')[0] });
            }
            return new LearningOperateDto { Status = true };
        }

        public LearningOperateDto ExportLearningData()
        {
            if (!Directory.Exists(ExportPath))
            {
                // Created first, because the plug-in writes the export file into this folder.
                Directory.CreateDirectory(ExportPath);
            }
            var reply = Send(new ShiFangAiLerningDataExportDto { cmd = (int)ShiFangServerCMDType.EXPORTFTDB, outputDir = ExportPath }, 60);
            // The file name comes from the plug-in's reply.
            return new LearningOperateDto { Status = true, FilePath = reply.File };
        }

        public LearningOperateDto ImportLearningData(string file)
        {
            if (!File.Exists(file))
            {
                throw new Exception("缺少可导入的文件");
            }
            // Only the path is sent, and the plug-in reads the file itself.
            Send(new ShiFangAiLerningDataImportDto { cmd = (int)ShiFangServerCMDType.IMPORTFTDB, file = file }, 60);
            return new LearningOperateDto { Status = true };
        }

        public void AIManage()
        {
            Send(new { cmd = ShiFangServerCMDType.SHOWOPTIONWND });
        }

        /// <summary>
        /// The plug-in answers an image URL per product name; the task file maps them back to the
        /// product numbers, and the images are downloaded in the background.
        /// </summary>
        public void AIImagesAdaptor(List<Model.Responses.AiItem> aiItems)
        {
            // The whole catalogue goes in one request, with key as code and name as name.
            var reply = Send(new { cmd = ShiFangServerCMDType.BatchImageUrl, data = aiItems.Select(x => new PreLearningData { Name = x.name, Code = x.key }).ToList() }, 60);
            var images = DataAs<List<ShiFangAiMatchImage>>(reply.Data) ?? new List<ShiFangAiMatchImage>();
            var task = new AiTaskDto();
            foreach (var item in aiItems)
            {
                // URLs are matched back by product name, so products with the same name share a
                // URL, and a name with no answer gets null.
                task.ProductList.Add(new AiTaskItem
                {
                    ProductNumber = item.key,
                    ProductName = item.name,
                    Url = images.FirstOrDefault(x => x.Name == item.name)?.Imageurl
                });
            }
            Directory.CreateDirectory(Path.GetDirectoryName(MatchTaskPath));
            File.WriteAllText(MatchTaskPath, JsonConvert.SerializeObject(task));
            AIImagesAdaptorByTask(MatchTaskPath, true);
        }

        public void AIImagesAdaptorByTask(string path, bool reAdaptor = false)
        {
            AiDownLoadHelper.DownLoadImages(path, MatchPath, reAdaptor);
        }

        public void PreLearning(List<Model.Responses.AiItem> aiItems)
        {
            var request = new ShiFangPreLearningDataDto { Cmd = (int)ShiFangServerCMDType.MATCHBASICMODEL, Reset = false };
            request.Data.AddRange(aiItems.Select(x => new PreLearningData { Name = x.name, Code = x.key }));
            // The whole catalogue goes in one MATCHBASICMODEL request with a 60-second timeout.
            Send(request, 60);
        }

        /// <summary>
        /// Posts one command and checks the reply: the same cmd must come back, and a status other
        /// than 0 is thrown with the plug-in's message.
        /// </summary>
        private ShiFangRequestDto<JToken> Send(object command, int timeOutSeconds = 10)
        {
            var parameter = JsonConvert.SerializeObject(command);
            // Every command must serialise a property named "cmd"; without it this line throws
            // before anything is sent.
            var cmd = JObject.Parse(parameter)["cmd"].Value<int>();
            var request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "application/json; charset=UTF-8";
            request.Accept = "application/json; charset=UTF-8";
            // Timeout is in milliseconds, so the default 10 seconds becomes 10000.
            request.Timeout = timeOutSeconds * 1000;
            var bytes = Encoding.UTF8.GetBytes(parameter);
            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            string result;
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                result = reader.ReadToEnd();
            }
            // Request and raw reply are logged before any check, so failed calls are recorded as
            // well.
            Log.WriteLog("食方请求:" + parameter, "响应:" + result);
            var reply = JsonConvert.DeserializeObject<ShiFangRequestDto<JToken>>(result);
            // A reply naming a different command is rejected before its status is looked at.
            if (reply == null || reply.Cmd != cmd)
            {
                throw new Exception("返回CMD字段不一致，请检查！");
            }
            if (reply.Status != 0)
            {
                throw new Exception(reply.Message);
            }
            return reply;
        }

        /// <summary>
        /// data arrives either as JSON or as a string holding JSON.
        /// </summary>
        private static T DataAs<T>(JToken data)
        {
            if (data == null || data.Type == JTokenType.Null)
            {
                return default(T);
            }
            // A string token is parsed again as JSON, while an object or array is converted
            // directly.
            return data.Type == JTokenType.String
                ? JsonConvert.DeserializeObject<T>(data.Value<string>())
                : data.ToObject<T>();
        }
    }
}
