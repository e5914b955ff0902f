using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvdaRen.TorriVia;
using EvdaRen.TorriVia.Model;
using K.AiService.dtos;
using K.AiService.helpers;
using K.Core.Common;
using K.Model.Requests;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using TorriPluStatusInfo = EvdaRen.TorriVia.Model.PluStatusInfo;

namespace K.AiService
{
    /// <summary>
    /// Session for the local "torrivia" engine, spoken to through 023's AiHttp and its HTTP client
    /// (127.0.0.1:8787 until AiHttp.Run starts the engine on a port of its own). Every reply goes
    /// through EvdaRenRequestDto.Valid: "1" ok, 2002 DeviceNotActiveException, else "[code]msg".
    /// </summary>
    class EvdaRen : ISession
    {
        /// <summary>
        /// Type string reported in both AiType and DeviceInfoDto for this engine.
        /// </summary>
        private const string DeviceType = "2";
        private const string DeviceName = "由由";
        private const string AiName = "evdaren";
        private const string ExeName = "torrivia.exe";
        /// <summary>
        /// Upper bound on the candidates asked for in one match.
        /// </summary>
        private const int MatchCount = 5;
        /// <summary>
        /// Vendor code and 32-character key the engine is started with (AiHttp.Run); nothing in the
        /// repo holds them, so they stay placeholders.
        /// </summary>
        private const string VendorCode = "vendor-code-placeholder";
        private const string VendorKey = "vendor-key-placeholder-000000000";
        /// <summary>
        /// Static, so Init is serialised across every EvdaRen instance, not just this one.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// Engine log lines carry the device name in front of the level.
        /// </summary>
        private readonly AiHttp _aiHttp = new AiHttp((level, msg) => Log.WriteLog(DeviceName + level, msg));
        private readonly Service.IDataService _dataService;
        /// <summary>
        /// Starts as an empty catalogue, so a restart or a clear-all has a non-null list before
        /// PreLearning runs.
        /// </summary>
        private PluSyncRequest _pluData = new PluSyncRequest { PluList = new List<TorriPluStatusInfo>() };
        /// <summary>
        /// Codes from the last match. SetFeedBack uses them to tell a product picked from the
        /// matches from one that was searched for.
        /// </summary>
        private List<string> _lastCodes = new List<string>();
        /// <summary>
        /// Set by AutoDetect and sent back with the next feedback.
        /// </summary>
        private long _identifyId;
        /// <summary>
        /// Set only after the engine's Init succeeds, so a failed Init is tried again on the next
        /// call.
        /// </summary>
        private bool _isInit;

        private string ExportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"AI_exportdata\YY");
        /// <summary>
        /// The same task file path as the other session, so each AIImagesAdaptor overwrites it.
        /// </summary>
        private string MatchTaskPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"AIMatchTask", "AiImageTask.json");
        private string MatchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"kpos_aipic");
        private string Extension = ".dat";

        public EvdaRen(EvdaRenParam param)
        {
            _dataService = param.DataService;
        }

        public AiType GetAiType()
        {
            return new AiType
            {
                Type = DeviceType,
                Name = DeviceName,
                BindMessage = "请输入由由激活码",
                IsMustBind = true,
                ScaleType = "",
                SupportTrial = false,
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
        /// Starts the engine from the folder the data service names (or the default folder) when its
        /// exe is there, then initialises it.
        /// </summary>
        public void Init()
        {
            lock (Lock)
            {
                var result = _dataService.ExternalPath(new ExternalPathRequest
                {
                    Category = "ai",
                    Type = AiName,
                    Token = GlobalClass.User.Token
                });
                // Any non-zero code stops here, before an engine is started.
                if (result.Code != 0)
                {
                    throw new Exception("获取Ai服务路径出错");
                }
                // FilePath names a file, so its folder is taken. With none, the folder is evdaren
                // under the app base.
                var workPath = string.IsNullOrEmpty(result.Data?.FilePath)
                    ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName)
                    : Path.GetDirectoryName(result.Data.FilePath);
                // Without the exe no engine is started, and InitAi talks to the client's default
                // address.
                if (File.Exists(Path.Combine(workPath, ExeName)))
                {
                    // The catalogue is handed over as a callback, so a restarted engine gets the
                    // latest _pluData rather than the one from start-up.
                    Valid(_aiHttp.Run(VendorCode, VendorKey, () => _pluData, workPath));
                }
                InitAi();
            }
        }

        public void InitAi()
        {
            // Only the first successful call reaches the engine; later calls return at once.
            if (_isInit)
            {
                return;
            }
            Valid(_aiHttp.AiClient.Init());
            _isInit = true;
        }

        public void SetCamera(int cameraIndex)
        {
            var list = _aiHttp.AiClient.GetCameraList();
            // Valid throws on a null reply, so list is non-null from here on.
            Valid(list?.Status);
            // The index is 0-based; with 2 cameras only 0 and 1 are accepted.
            if (list.CameraList == null || cameraIndex < 0 || cameraIndex >= list.CameraList.Count)
            {
                throw new Exception("摄像头不存在");
            }
            Valid(_aiHttp.AiClient.OpenCamera(new OpenCameraRequest { SelectedCamera = list.CameraList[cameraIndex] }));
        }

        public void InitPos(InitPOSDto dto)
        {
            // The SN the user entered is the activation code, and the shop name comes from the
            // logged-in user's branch.
            Valid(_aiHttp.AiClient.Activate(new ActivateRequest
            {
                ActivateInfo = new ActivateInfo
                {
                    CdKey = dto.SnNo,
                    ShopInfo = new ShopBaseInfo { Name = GlobalClass.User?.Branch_Name }
                }
            }));
        }

        public ScaleBitmapDto GetScaleBitmap()
        {
            var reply = _aiHttp.AiClient.GetCameraImage();
            Valid(reply?.Status);
            // A missing image gives an empty Base64 string rather than null.
            return new ScaleBitmapDto { Code = "0", ImageBase64 = Convert.ToBase64String(reply.ImgData ?? new byte[0]) };
        }

        public ScaleSettingDto GetScaleSetting()
        {
            var reply = _aiHttp.AiClient.GetCameraArea();
            Valid(reply?.Status);
            // Width and Height come from opposite corners. For example, corners (100,50) and
            // (400,250) give 300 by 200.
            var area = reply.CameraAreaInfo ?? new CameraAreaInfo();
            return new ScaleSettingDto
            {
                X = area.LeftTopX,
                Y = area.LeftTopY,
                Width = area.RightBottomX - area.LeftTopX,
                Height = area.RightBottomY - area.LeftTopY
            };
        }

        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            // The four corners of an axis-aligned rectangle are built from X, Y, Width and Height,
            // e.g. 100,50 with 300 by 200 gives a right-bottom corner of 400,250.
            Valid(_aiHttp.AiClient.SetCameraArea(new SetCameraAreaRequest
            {
                CameraAreaInfo = new CameraAreaInfo
                {
                    LeftTopX = dto.X, LeftTopY = dto.Y,
                    RightTopX = dto.X + dto.Width, RightTopY = dto.Y,
                    LeftBottomX = dto.X, LeftBottomY = dto.Y + dto.Height,
                    RightBottomX = dto.X + dto.Width, RightBottomY = dto.Y + dto.Height
                }
            }));
        }

        /// <summary>
        /// The weight and its stability come from the scale (GlobalClass); the identify id is kept
        /// for the next SetFeedBack.
        /// </summary>
        public AutoDetectDataDto AutoDetect()
        {
            // Weight is sent as an integer in thousandths of StableWeight's unit. For example,
            // 0.235 becomes 235, and the cast truncates any further digits.
            var reply = _aiHttp.AiClient.AiMatching(new AiMatchingRequest
            {
                MaxNum = MatchCount,
                Weight = (int)(GlobalClass.StableWeight * 1000),
                Stable = GlobalClass.WeightStableFlag ? WeightStatusType.Stable : WeightStatusType.Unstable,
                MatchType = MatchingType.Auto
            });
            Valid(reply?.Status);
            // Overwritten by every match, so feedback always refers to the latest one.
            _identifyId = reply.IdentifyID;
            var plus = reply.PluList ?? new List<PluInfo>();
            _lastCodes = plus.Select(x => x.Code).ToList();
            // The engine gives no confidence here, so every candidate gets Score 1 and keeps the
            // engine's order.
            return new AutoDetectDataDto
            {
                Code = "0",
                Items = plus.Select(x => new AutoDetectItem { Id = x.Code, Score = 1 }).ToList()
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

        /// <summary>
        /// A product among the last matches is marked as picked from them, any other as searched.
        /// </summary>
        public void SetFeedBack(SetFeedBackDto dto)
        {
            // Before any AutoDetect the list of codes is empty, so such feedback goes as a search.
            Valid(_aiHttp.AiClient.AiMark(new AiMarkRequest
            {
                IdentifyID = _identifyId,
                Plu = new PluInfo { Code = dto.Code, Name = dto.ProductName },
                MarkType = _lastCodes.Contains(dto.Code) ? MarkType.MatchOut : MarkType.Search
            }));
        }

        public void UnBindPos(UnBindPosDto dto)
        {
            throw new Exception("由由不支持解绑");
        }

        public DeviceInfoDto GetDeviceInfo()
        {
            var info = _aiHttp.AiClient.GetDeviceInfo();
            Valid(info?.Status);
            // Two separate calls; a bad reply to either aborts before the DTO is built.
            var version = _aiHttp.AiClient.GetVersion();
            Valid(version?.Status);
            return new DeviceInfoDto
            {
                DeviceType = DeviceType,
                SnCode = info.DeviceSn,
                BranchNo = info.ShopCode,
                EngineVersion = version.IdentifyVersion,
                FirmwareVersion = version.MachineVersion,
                SdkVersion = version.SdkVersion,
                ShowInfos = new List<AiShowInfo>
                {
                    new AiShowInfo { Key = "设备编号", Value = info.DeviceSn },
                    new AiShowInfo { Key = "激活密钥", Value = info.ActivateInfo?.CdKey },
                    new AiShowInfo { Key = "演示模式", Value = info.IsDemo ? "是" : "否" }
                }
            };
        }

        public void Trial()
        {
            throw new Exception("由由不支持试用");
        }

        public void OpenScaleSetting()
        {
            Valid(_aiHttp.AiClient.ShowCameraAreaView());
        }

        /// <summary>
        /// An empty AI code clears the study data of every synced product; otherwise only that
        /// product's.
        /// </summary>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            // Clear-all covers only the products sent by the last PreLearning, and before that
            // call the list is empty.
            var plus = string.IsNullOrEmpty(dto.AICode)
                ? _pluData.PluList.Select(x => x.Plu).ToList()
                : new List<PluInfo> { new PluInfo { Code = dto.AICode.Split('_')[0], Name = dto.AICode.Contains("_") ? dto.AICode.Split('_')[1] : dto.AICode } };
            Valid(_aiHttp.AiClient.RemovePluStudyData(new RemovePluStudyDataRequest { PluList = plus }));
            return new LearningOperateDto { Status = true };
        }

        public LearningOperateDto ExportLearningData()
        {
            var reply = _aiHttp.AiClient.GetStudyData();
            Valid(reply?.Status);
            if (!Directory.Exists(ExportPath))
            {
                Directory.CreateDirectory(ExportPath);
            }
            // The file is named evdaren_ plus a timestamp to the second, so two exports within the
            // same second write to the same file.
            var timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            var fileName = Path.Combine(ExportPath, AiName + "_" + timestamp + Extension);
            // The MD5 is stored with the data so import can hand both back to the engine
            // unchanged.
            File.WriteAllText(fileName, JsonConvert.SerializeObject(new EvdaRenStudyDataDto
            {
                StudyData = reply.StudyData,
                StudyDataMd5 = reply.StudyDataMd5,
                Timestamp = timestamp
            }));
            return new LearningOperateDto { Status = true, FilePath = fileName };
        }

        public LearningOperateDto ImportLearningData(string file)
        {
            if (!File.Exists(file))
            {
                throw new Exception("缺少可导入的文件");
            }
            var data = JsonConvert.DeserializeObject<EvdaRenStudyDataDto>(File.ReadAllText(file));
            // Merger mode is sent, so imported data is combined with the engine's existing study
            // data.
            Valid(_aiHttp.AiClient.SetStudyData(new SetStudyDataRequest
            {
                Mode = SetStudyModeType.Merger,
                StudyData = data.StudyData,
                StudyDataMd5 = data.StudyDataMd5
            }));
            return new LearningOperateDto { Status = true };
        }

        /// <summary>
        /// Manage opens the same camera area view as the scale setting.
        /// </summary>
        public void AIManage()
        {
            Valid(_aiHttp.AiClient.ShowCameraAreaView());
        }

        /// <summary>
        /// The engine matches product images; the first icon of each becomes its download URL in the
        /// task file, and the images are then downloaded in the background.
        /// </summary>
        public void AIImagesAdaptor(List<Model.Responses.AiItem> aiItems)
        {
            // key is sent as the product code and name as its name.
            var reply = _aiHttp.AiClient.PluMatch(new PluMatchRequest
            {
                PluList = aiItems.Select(x => new PluInfo { Code = x.key, Name = x.name }).ToList()
            });
            Valid(reply?.Status);
            var task = new AiTaskDto();
            foreach (var result in reply.ResultList ?? new List<PluMatchInfo>())
            {
                // Only the first icon is used, and a result without icons gets a null Url.
                task.ProductList.Add(new AiTaskItem
                {
                    ProductNumber = result.PluStatusInfo?.Plu?.Code,
                    ProductName = result.PluStatusInfo?.Plu?.Name,
                    Url = result.IconList?.FirstOrDefault()
                });
            }
            Directory.CreateDirectory(Path.GetDirectoryName(MatchTaskPath));
            File.WriteAllText(MatchTaskPath, JsonConvert.SerializeObject(task));
            // The downloads read the task file that was just written.
            AIImagesAdaptorByTask(MatchTaskPath, true);
        }

        public void AIImagesAdaptorByTask(string path, bool reAdaptor = false)
        {
            AiDownLoadHelper.DownLoadImages(path, MatchPath, reAdaptor);
        }

        /// <summary>
        /// Sends the product catalogue; it is kept so that a restarted engine gets it again.
        /// </summary>
        public void PreLearning(List<Model.Responses.AiItem> aiItems)
        {
            // Every product is sent as on sale and unlocked.
            var data = new PluSyncRequest
            {
                PluList = aiItems.Select(x => new TorriPluStatusInfo
                {
                    Plu = new PluInfo { Code = x.key, Name = x.name },
                    IsSale = true,
                    IsLock = false
                }).ToList(),
                IsDemo = false
            };
            Valid(_aiHttp.AiClient.PluSync(data));
            // Stored only after the engine accepted it, so a failed sync keeps the previous
            // catalogue.
            _pluData = data;
        }

        private static void Valid(PublicReply reply)
        {
            if (reply == null)
            {
                throw new Exception("由由AI服务无响应");
            }
            // The code goes as the enum's number text, e.g. "1" for success, so EvdaRenRequestDto
            // can map 2002 to DeviceNotActiveException.
            new EvdaRenRequestDto<object> { Code = ((int)reply.Code).ToString(), Msg = reply.Msg }.Valid();
        }
    }
}
