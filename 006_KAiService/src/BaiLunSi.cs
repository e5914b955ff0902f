/*
 * Connects a scale's AI recognition device to the ISession contract through a native SDK library
 * and a proxy executable that is started locally. Each operation allocates a response buffer and
 * an error buffer and calls a native function. A negative return code is treated as failure, and
 * the error buffer's text is thrown as an exception. Otherwise the response is parsed as JSON into
 * a device-specific DTO, which is mapped to the shared DTO. Calibration rectangles are multiplied
 * by ImgScale when read and divided by it when saved, so callers work in the reduced image's
 * coordinates. InitAi starts the proxy, and InitPos activates the device before starting a
 * background data sync.
 */
using K.Service.Dtos.Ai;
using K.AiService.dtos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace K.AiService
{
    /// <summary>
    /// The native entry points below share one convention. The caller passes StringBuilder buffers
    /// whose capacity limits how much text the library can write back, and every wrapper treats a
    /// negative int result as failure.
    /// </summary>
    class BaiLunSi : ISession
    {
        #region go

        // get_calib 获取标定区域
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "get_calib", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int GetCalib(StringBuilder responseData, StringBuilder error);

        // set_calib 设置标定区域
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "set_calib", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int SetCalib(string calibInfo, StringBuilder responseData, StringBuilder error);

        // get_image 获取秤赢上盘图像
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "get_image", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int GetImage(StringBuilder responseData, StringBuilder error);

        // get_device_info 获取设备门店信息
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "get_device_info", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int GetDeviceInfo(StringBuilder deviceInfo, StringBuilder error);

        // active_device 设备门店激活
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "active_device", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int ActiveDevice(string shopId, StringBuilder responseData, StringBuilder error);

        // reset_device 重置设备
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "reset_device", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int ResetDevice(StringBuilder responseData, StringBuilder error);

        // get_result 上盘结果
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "get_result", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int GetResult(StringBuilder responseData, StringBuilder error);

        // result_feedback 上盘结果反馈
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "result_feedback", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int ResultFeedback(string feedBackData, StringBuilder responseData, StringBuilder error);

        // manual_sync 手动下载最新商品/配置
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "manual_sync", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int ManualSync(StringBuilder responseData, StringBuilder error);

        // backup 备份学习数据
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "backup", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int Backup(StringBuilder responseData, StringBuilder error);

        // restore 恢复学习数据
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "restore", SetLastError = true, CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi)]
        static extern int Restore(string filePath, StringBuilder responseData, StringBuilder error);

        #endregion

        /// <summary>
        /// Relative to the application base directory. InitAi joins the two and silently skips
        /// startup when the file is absent.
        /// </summary>
        private const string ExePath = @"privoxy\sdm-ai-proxy.exe"; //exe进程启动的名称或路径
        private const string DeviceType = "0"; //标识
        private const string DeviceName = "佰伦斯"; //标识
        /// <summary>
        /// Must equal the executable's file name without extension, because InitAi passes it to
        /// Process.GetProcessesByName to avoid starting a second copy.
        /// </summary>
        private const string ProcessName = "sdm-ai-proxy"; //进程关键字 通过匹配该关键字 来启动指定 exe 文件

        /// <summary>
        /// Converts native calibration coordinates to the ones callers see. For example, a native
        /// Left of 400 is reported as 300, and a caller X of 300 is saved back as 400.
        /// </summary>
        private const double ImgScale = 0.75; // 图片缩放比例

        /// <summary>
        /// Exposed to callers through GetAiType, and used as the download folder in
        /// ExportLearningData.
        /// </summary>
        private string ExportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AI_exportdata\\BLS"); // 导出文件存放的位置
        private string Extension = ".evo"; //导出文件的后缀
        /// <summary>
        /// Only passed out through GetAiType; nothing in this class reads it.
        /// </summary>
        private string MatchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "kpos_aipic");

        /// <summary>
        /// 返回秤类型
        /// </summary>
        /// <returns></returns>
        public AiType GetAiType()
        {
            // Client reads the Support* flags to decide whether trial, clear, delete, export and
            // import calls reach this class, so changing a flag changes which operations are
            // forwarded.
            return new AiType
            {
                Type = DeviceType,
                Name = DeviceName,
                BindMessage = "请输入佰伦斯门店编号",
                IsMustBind = false,
                ScaleType = "bailunsi",
                SupportTrial = false,
                IsShare = true,
                SupportCondiction = true,
                SupportDownload = false,
                SupportUpload = false,
                SupportClear = false, // 暂不支持
                SupportDelete = false,
                SupportExport = true,
                SupportImport = true,
                SupportManage = false,
                SupportAiPic = false, // 不支持AI图像管理

                ExportPath = ExportPath,
                MatchPath = MatchPath,
                Extension = Extension
            };
        }

        /// <summary>
        /// 初始化AI，引用端Page_Loaded那边调的是这个方法名称
        /// </summary>
        /// <returns></returns>
        public void Init()
        {
            // Delegates to InitAi. Client also calls InitAi before each detection, feedback and
            // device-info request, so it must stay cheap to call repeatedly.
            InitAi();
        }

        /// <summary>
        /// 初始化AI服务
        /// </summary>
        /// <returns></returns>
        public void InitAi()
        {
            // When the proxy executable is missing, the method returns without error. Later native
            // calls then run without the proxy.
            var exeFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExePath);
            if (!File.Exists(exeFile))
                return; //无法找到文件 直接关闭

            // Matching is by process name, the executable's name, so any running process of that
            // name counts as already started.
            if (Process.GetProcessesByName(ProcessName).Length == 0)
                Process.Start(exeFile); //通过进程名称匹配 启动 AI摄像流进程
        }

        public void SetCamera(int cameraIndex)
        {
        }

        /// <summary>
        /// 初始化配置
        /// </summary>
        /// <returns></returns>
        public void InitPos(InitPOSDto dto)
        {
            // The capacities cap the returned text at 1024 characters for the response and 512 for
            // the error; longer output cannot fit.
            var result = new StringBuilder(1024);
            var error = new StringBuilder(512);
            var code = ActiveDevice(dto.ShopId, result, error); //激活设备

            // Two error texts are handled specially. An "already activated" message counts as
            // success and returns early, so no sync is started in that case. A malformed shop id
            // message is replaced by a friendlier one before throwing.
            if (code < 0)
            {
                var errorMsg = error.ToString();
                if (errorMsg.Contains("设备已经激活"))
                {
                    // no-op
                    return;
                }
                else if (errorMsg == "门店id格式错误")
                {
                    errorMsg = "门店编码错误";
                }
                throw new Exception(errorMsg);
            }

            // The sync runs on a thread-pool task and is not awaited. SyncData catches and logs
            // its own failures, so they never reach InitPos's caller.
            Task.Factory.StartNew(SyncData);
        }

        /// <summary>
        /// 获取AI基本信息
        /// </summary>
        /// <returns></returns>
        public DeviceInfoDto GetDeviceInfo()
        {
            var result = new StringBuilder(1024);
            var error = new StringBuilder(512);
            var code = GetDeviceInfo(result, error); //获取设备信息

            if (code < 0)
            {
                throw new Exception(error.ToString());
            }
            // The device returns JSON, and its fields are copied one-to-one into the shared DTO.
            var info = JsonConvert.DeserializeObject<BaiLunSiDeviceInfoDto>(result.ToString());
            var dto = new DeviceInfoDto()
            {
                BranchNo = info.BranchNo,
                BranchName = info.BranchName,
                EngineVersion = info.EngineVersion,
                FirmwareVersion = info.FirmwareVersion,
                SdkVersion = info.SdkVersion,
                SnCode = info.SnCode,
                SyncVersion = info.SyncVersion,
                DeviceType = info.DeviceType,
            };
            // Label/value pairs for display, in a fixed order; the labels are shown to the user as
            // written.
            dto.ShowInfos = new List<AiShowInfo>()
            {
                new AiShowInfo() {Key = "AI设备序列号", Value = info.SnCode},
                new AiShowInfo() {Key = "门店编号", Value = info.BranchNo},
                new AiShowInfo() {Key = "门店名称", Value = info.BranchName},
                new AiShowInfo() {Key = "硬件版本号", Value = info.FirmwareVersion},
                new AiShowInfo() {Key = "SDK版本号", Value = info.SdkVersion},
                new AiShowInfo() {Key = "模型版本号", Value = info.EngineVersion},
                new AiShowInfo() {Key = "配置表版本号", Value = info.SyncVersion},
                new AiShowInfo() {Key = "秤型号", Value = info.DeviceType},
            };
            return dto;
        }


        /// <summary>
        /// 获取AI设备标定设置
        /// </summary>
        /// <returns></returns>
        public ScaleSettingDto GetScaleSetting()
        {
            var result = new StringBuilder(1024);
            var error = new StringBuilder(512);
            var code = GetCalib(result, error);

            if (code < 0)
            {
                throw new Exception(error.ToString());
            }
            // The native rectangle is given as Left/Top/Width/Height and is mapped to
            // X/Y/Width/Height below.
            var scaleData = JsonConvert.DeserializeObject<BaiLunSiGetCalibDataDto>(result.ToString());

            // Convert.ToInt32 rounds to the nearest integer and sends halves to even. For example,
            // Left 401 × 0.75 = 300.75 gives 301, and Left 402 × 0.75 = 301.5 gives 302.
            return new ScaleSettingDto()
            {
                X = Convert.ToInt32(scaleData.Left * ImgScale),
                Y = Convert.ToInt32(scaleData.Top * ImgScale),
                Width = Convert.ToInt32(scaleData.Width * ImgScale),
                Height = Convert.ToInt32(scaleData.Height * ImgScale)
            };
        }

        /// <summary>
        /// 获取AI设备秤盘影像信息
        /// </summary>
        /// <returns></returns>
        public ScaleBitmapDto GetScaleBitmap()
        {
            // The image comes back as Base64 text inside JSON, so the response buffer is far
            // larger than in the other calls.
            var result = new StringBuilder(400000);
            var error = new StringBuilder(10240);
            var code = GetImage(result, error);

            if (code < 0)
            {
                throw new Exception(error.ToString());
            }
            var image = JsonConvert.DeserializeObject<BaiLunSiGetImageDto>(result.ToString());
            // Code "0" marks success. Client.GetScaleBitmap uses its own codes "1" and "2" for a
            // missing session and for an exception thrown here.
            return new ScaleBitmapDto()
            {
                Code = "0",
                ImageBase64 = image.Image
            };
        }

        /// <summary>
        /// 保存标定
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            var result = new StringBuilder(1024);
            var error = new StringBuilder(512);

            // 由于调整了图片数据， 需要改为原始数据
            var saveDto = new BaiLunSiGetCalibDataDto
            {
                Left = Convert.ToInt32(dto.X / ImgScale),
                Top = Convert.ToInt32(dto.Y / ImgScale),
                Width = Convert.ToInt32(dto.Width / ImgScale),
                Height = Convert.ToInt32(dto.Height / ImgScale)
            };
            // The rectangle was converted back by dividing by ImgScale. Because both directions
            // round, reading and then saving can move an edge by one pixel: Left 402 reads as 302,
            // and 302 / 0.75 = 402.67 saves as 403.
            var paramJson = JsonConvert.SerializeObject(saveDto);
            var code = SetCalib(paramJson, result, error);

            if (code < 0)
            {
                throw new Exception(error.ToString());
            }
        }

        /// <summary>
        /// 服务端识别
        /// </summary>
        /// <returns></returns>
        public AutoDetectDataDto AutoDetect()
        {
            // Every detection is logged with its return code and raw result text, which helps
            // trace recognition problems from the log file.
            Log.WriteLog("开始识别商品");
            var result = new StringBuilder(1024);
            var error = new StringBuilder(512);
            // Reads the current recognition candidates for whatever is on the scale.
            var code = GetResult(result, error);
            Log.WriteLog($"识别码{code}");

            if (code < 0)
            {
                throw new Exception(error.ToString());
            }
            Log.WriteLog($"识别结果:{result}");
            // A JSON null gives an empty list, so Items ends up empty rather than null.
            var list = JsonConvert.DeserializeObject<List<BaiLunSiGetResultDataDto>>(result.ToString()) ??
                       new List<BaiLunSiGetResultDataDto>();
            Log.WriteLog($"开始识别商品时全局置信度：{K.Core.Common.GlobalClass.LowerConfidence}");
            // Only candidates whose Score is at least the global LowerConfidence are kept, in the
            // device's order. With a threshold of 0.6, scores 0.8 and 0.6 pass and 0.5 is dropped.
            var dto = new AutoDetectDataDto()
            {
                Code = "0",
                Items = list.Where(x => x.Score >= K.Core.Common.GlobalClass.LowerConfidence).Select(x => new AutoDetectItem()
                {
                    Id = x.Id,
                    Score = x.Score,
                }).ToList(),
            };

            return dto;
        }


        /// <summary>
        /// 解析反馈参数
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto)
        {
            // AICode is split on underscores into Code and ProductName. "A12_Apple" gives "A12"
            // and "Apple". Only the first two parts are used, so "A_B_C" gives "A" and "B".
            // Without an underscore, both fields get the whole code. A null or empty AICode
            // returns the dto unchanged.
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

        /// <summary>
        /// 服务端学习
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public void SetFeedBack(SetFeedBackDto dto)
        {
            // Client calls this on a background task after ParseSetFeedBackDto, so Code and
            // ProductName are already filled from AICode.
            Log.WriteLog("开始学习商品");
            var result = new StringBuilder(1024);
            var error = new StringBuilder(512);

            // 如果数据为空或无数据 ，不走学习
            if (string.IsNullOrEmpty(dto.Code))
            {
                // no-op
            }
            else
            {
                var feedBackDto = new BaiLunSiFeedBackDto
                {
                    Id = dto.Code,
                    Name = dto.ProductName,
                };
                var paramJson = JsonConvert.SerializeObject(feedBackDto);
                // The device learns that the item on the scale is the given id and name.
                var code = ResultFeedback(paramJson, result, error);
                
                // Both the parameters and the result are logged before the failure check, so a
                // failed feedback call is still recorded in full.
                Log.WriteLog("学习参数"+ paramJson);
                Log.WriteLog($"学习结果{code} {result}");
                if (code < 0)
                {
                    throw new Exception(error.ToString());
                }
            }
        }


        /// <summary>
        /// 解绑POS
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public void UnBindPos(UnBindPosDto dto)
        {
            var result = new StringBuilder(1024);
            var error = new StringBuilder(512);
            // Resets the device's binding. The dto argument is not used.
            var code = ResetDevice(result, error); //设备解绑

            if (code < 0)
            {
                throw new Exception(error.ToString());
            }
        }


        /// <summary>
        /// 手动同步数据
        /// </summary>
        /// <returns></returns>
        private void SyncData()
        {
            // Runs only as the background task from InitPos. Any failure, including a negative
            // sync code, is converted to a log entry here instead of propagating.
            try
            {
                var result = new StringBuilder(1024);
                var error = new StringBuilder(512);
                var code = ManualSync(result, error); // 同步信息
                if (code < 0)
                {
                    throw new Exception(error.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(DeviceName, "SyncData", ex);
            }
        }

        /// <summary>
        /// Always throws. Client checks SupportTrial first, and GetAiType sets it to false, so this
        /// line is reached only by direct calls.
        /// </summary>
        public void Trial()
        {
            throw new Exception("佰伦斯不支持试用");
        }

        /// <summary>
        /// Always throws, whatever the caller passes.
        /// </summary>
        public void OpenScaleSetting()
        {
            throw new Exception("佰伦斯不支持原生秤盘设置");
        }

        /// <summary>
        /// 单独删除（删除一个或 删除指定id）、清除学习数据(当id、name都为空字符串时===》清除学习数据)
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            // GetAiType sets both SupportClear and SupportDelete to false, so Client rejects both
            // the clear and the delete path before forwarding here.
            throw new Exception("该算法暂未提供该功能！");

        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <returns></returns>
        public LearningOperateDto ExportLearningData()
        {
            var result = new StringBuilder(1024);
            var error = new StringBuilder(512);
            // Asks the device to produce a backup of its learning data. The JSON response carries
            // the backup's file name.
            var code = Backup(result, error); //设备downloadDataFile 导出数据

            var backup = JsonConvert.DeserializeObject<BaiLunSiExportDto>(result.ToString());
            if (code < 0)
            {
                throw new Exception(error.ToString());
            }

            // Filename is the source for WebClient.DownloadFile. Only its last segment names the
            // local copy under ExportPath; for example, a source ending in data.evo is saved as
            // ExportPath\data.evo.
            var path = backup.Filename;
            var local = Path.Combine(ExportPath, Path.GetFileName(path));

            // Created on demand, since the download cannot write into a missing folder.
            if (!Directory.Exists(ExportPath))
            {
                Directory.CreateDirectory(ExportPath);
            }
            try
            {
                // Any download error is logged with its details and replaced by a generic message
                // for the caller.
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(path, local);
                }
                return new LearningOperateDto()
                {
                    Status = true,
                    FilePath = local
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog(DeviceName, "ExportLearningData", ex);
                throw new Exception("导出文件失败。");
            }
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public LearningOperateDto ImportLearningData(string file)
        {
            var result = new StringBuilder(1024);
            var error = new StringBuilder(512);
            // Existence is checked locally before the path is handed to the native restore.
            if (!File.Exists(file))
            {
                throw new Exception("缺少可导入的文件");
            }
            var code = Restore(file, result, error); //设备restoreDataFile 导入数据
            if (code < 0)
            {
                throw new Exception(error.ToString());
            }
            return new LearningOperateDto()
            {
                Status = true
            };
        }

        // 算法管理
        public void AIManage()
        {
            // Always throws. The session offers no algorithm management.
            throw new Exception("该算法暂未提供该功能！");
        }
        public void AIImagesAdaptor(List<Model.Responses.AiItem> aiItems)
        {
            // Always throws. Image adaptation is unavailable for this device, and the message
            // points the user to other algorithms.
            throw new Exception("该算法尚未开放图片能力，请更换其它算法，比如元芒、食方！");
        }

        /// <summary>
        /// Does nothing, so background image adaptation requests complete silently.
        /// </summary>
        public void AIImagesAdaptorByTask(string path, bool reAdaptor = false)
        {
            //no-op
        }

        /// <summary>
        /// Does nothing, so pre-learning requests are accepted without effect.
        /// </summary>
        public void PreLearning(List<Model.Responses.AiItem> aiItems)
        {
            //no-op
            
        }
    }
}
