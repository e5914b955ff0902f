/*
 * Holds the AI scale sessions chosen by configuration and forwards each operation to the one
 * currently connected. AddSessions builds sessions keyed by type code, and Connect chooses one by
 * matching GetAiType().Type. When no session is connected, most other methods throw, while a few
 * return an error DTO or do nothing. The _isOpenAi and _isAiDetectPending flags are plain fields
 * that callers set and read. AutoDetect and SetFeedBack act only while AI is switched on. Before
 * forwarding trial, calibration, clear, delete, export and import, the connected session's AiType
 * flags decide whether the call is allowed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using J.Core.Ioc;
using K.Model.Responses;
using K.AiService.dtos;
using K.AiService.helpers;
using K.Service;
using System.Linq;
using K.Service.Dtos.Ai;
using System.Threading.Tasks;
using K.Core.Common;

namespace K.AiService
{
    public class Client : IAiService
    {
        /// <summary>
        /// Keyed by type code. Dictionary.Add throws if AddSessions receives the same id twice.
        /// </summary>
        private readonly Dictionary<string, ISession> _sessions = new Dictionary<string, ISession>();
        /// <summary>
        /// Expression-bodied, so every access builds a new dictionary. It maps the same codes
        /// AddSessions recognises to display names.
        /// </summary>
        private Dictionary<string, string> AiServices =>
            new Dictionary<string, string>
            {
                {"0", "佰伦斯"},
                {"1", "元芒"},
                {"2", "由由"},
                {"3", "食方"},
            };

        /// <summary>
        /// Null until Connect finds a match. Every forwarding method depends on it.
        /// </summary>
        private ISession _session;
        private bool _isOpenAi;

        /// <summary>
        /// Only stored and returned. No detection logic in this class reads it.
        /// </summary>
        private bool _isAiDetectPending = false; // ai识别中心

        // service
        private readonly string _deviceId;
        private readonly IDataService _dataService;

        private readonly string _companyName;

        private readonly string _branchName;

        private readonly string _posId;


        /// <summary>
        /// Device and user details are read from GlobalClass once, here, and passed to sessions
        /// that AddSessions creates later.
        /// </summary>
        public Client(IContainerExtension containerExtension)
        {
            _deviceId = GlobalClass.DeviceId;
            _companyName = GlobalClass.User.Company_Name;
            _branchName = GlobalClass.User.Branch_Name;
            _posId = GlobalClass.User.Pos_Id;
            _dataService = containerExtension.Resolve<IDataService>();
        }

        public void AddSessions(List<string> ids)
        {
            // Clearing drops earlier session instances but does not reset _session. A previously
            // connected session stays in use until Connect picks another one.
            _sessions.Clear(); //先清除数据

            //循环并添加
            foreach (var id in ids)
            {
                // Unrecognised ids are skipped without error.
                switch (id)
                {
                    case "0":
                        _sessions.Add("0", new BaiLunSi());
                        break;
                    case "1":
                        _sessions.Add("1", new YuanMang(new YuanMangParam()
                        {
                            DataService = _dataService,
                            DeviceId = _deviceId
                        }));
                        break;
                    case "2":
                        _sessions.Add("2", new EvdaRen(new EvdaRenParam()
                        {
                            DataService = _dataService
                        }));
                        break;
                    case "3":
                        _sessions.Add("3", new ShiFang(new ShiFangParam()
                        {
                            DataService = _dataService,
                            CompanyName = _companyName,
                            BranchName = _branchName,
                            PosId = _posId,
                        }));
                        break;
                }
            }
        }

        /// <summary>
        /// 是否开启AI
        /// </summary>
        /// <returns></returns>
        public bool IsOpenAi()
        {
            return _isOpenAi;
        }

        /// <summary>
        /// 设置是否等待AI识别结果
        /// </summary>
        /// <returns></returns>
        public void SetAiPending(bool isPending)
        {
            _isAiDetectPending = isPending;
        }

        /// <summary>
        /// 是否等待AI识别结果
        /// </summary>
        /// <returns></returns>
        public bool IsAiPending()
        {
            return _isAiDetectPending;
        }

        /// <summary>
        /// 获取AI秤类型
        /// </summary>
        /// <returns></returns>
        public List<AiType> GetAiTypes()
        {
            return _sessions.Values.Select(x => x.GetAiType()).ToList();
        }

        /// <summary>
        /// 开启或关闭AI
        /// </summary>
        /// <returns></returns>
        public void SwitchAi(bool isOpenAi)
        {
            _isOpenAi = isOpenAi;
        }

        /// <summary>
        /// 连接AI服务
        /// </summary>
        public void Connect(string type)
        {
            if (string.IsNullOrEmpty(type))
            {
                return;
            }

            // Returns before matching when the connected session already reports this type.
            // Reconnecting to the same type therefore keeps the existing instance.
            var aiType = type.ToLower();

            //如果类型和当前的 type 一致 ，就不操作了
            if (_session != null && type == _session.GetAiType().Type)
                return;

            // 匹配Ai类型
            var sessions = _sessions.Values.Where(session => session.GetAiType().Type == aiType);
            // The first matching session becomes current. If none matches, the exception below
            // names the requested type.
            foreach (var session in sessions)
            {
                _session = session;
                return;
            }
            throw new Exception("不支持的AI类型[" + type + "]");
        }

        /// <summary>
        /// 初始化AI服务
        /// </summary>
        /// <returns></returns>
        public void Init()
        {
            // Connect must succeed before any of the forwarding methods below are used.
            if (_session == null) throw new Exception("请先连接AI服务");
            _session.Init();
        }


        /// <summary>
        /// 设置摄像头
        /// </summary>
        /// <returns></returns>
        public void SetCamera(int cameraIndex)
        {
            if (_session == null) throw new Exception("请先连接AI服务");
            _session.SetCamera(cameraIndex);
        }

        /// <summary>
        /// 初始化配置
        /// </summary>
        /// <returns></returns>
        public void InitPos(InitPOSDto dto)
        {
            if (_session == null) throw new Exception("请先连接AI服务");
            _session.InitPos(dto);
        }

        /// <summary>
        /// 获取AI设备秤盘影像信息
        /// </summary>
        /// <returns></returns>
        public ScaleBitmapDto GetScaleBitmap()
        {
            // Unlike most methods, this one reports failure inside the DTO: Code "1" for no
            // session, and "2" with the exception message when the session throws.
            if (_session == null)
            {
                return new ScaleBitmapDto() { Code = "1", Message = "请先连接AI服务" };
            }

            try
            {
                return _session.GetScaleBitmap();
            }
            catch (Exception e)
            {
                return new ScaleBitmapDto() { Code = "2", Message = e.Message };
            }
        }

        /// <summary>
        /// 获取AI设备标定设置
        /// </summary>
        /// <returns></returns>
        public ScaleSettingDto GetScaleSetting()
        {
            if (_session == null) throw new Exception("请先连接AI服务");
            return _session.GetScaleSetting();
        }

        /// <summary>
        /// 保存标定
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            if (_session == null) throw new Exception("请先连接AI服务");
            _session.SaveScaleSetting(dto);
        }

        /// <summary>
        /// 服务端识别
        /// </summary>
        /// <returns></returns>
        public AutoDetectDataDto AutoDetect()
        {
            // Code "-1" with an empty message means detection is switched off or no session is
            // connected. Code "2" means the session threw, and the exception is logged first.
            if (!IsOpenAi()) return new AutoDetectDataDto() { Code = "-1", Message = "" };
            if (_session == null) return new AutoDetectDataDto() { Code = "-1", Message = "" };
            try
            {
                // InitAi runs before each detection so the session's helper process is started if
                // it is not already running.
                _session.InitAi();
                return _session.AutoDetect();
            }
            catch (Exception e)
            {

                Log.WriteLog("Client", "AutoDetect", e);
                return new AutoDetectDataDto() { Code = "2", Message = e.Message };
            }
        }

        /// <summary>
        /// 服务端学习
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public void SetFeedBack(SetFeedBackDto dto)
        {
            if (_session == null) return;
            if (!_isOpenAi) return;
            // Feedback is sent only when both the old and the new AI codes are present. Otherwise
            // the call returns silently.
            if (string.IsNullOrEmpty(dto.AICode) || string.IsNullOrEmpty(dto.AICodeNew)) return;
            // Runs on an unawaited background task. The caller never sees failures, which are only
            // logged. Because the same dto object is used, changes the caller makes afterwards can
            // affect what is sent.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    _session.InitAi();
                    _session.SetFeedBack(_session.ParseSetFeedBackDto(dto));
                }
                catch (Exception e)
                {
                    Log.WriteLog("Client", "SetFeedBack", e);
                }
            });
        }


        /// <summary>
        /// 解绑POS
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public void UnBindPos(UnBindPosDto dto)
        {
            if (_session == null) throw new Exception("请先连接AI服务");
            _session.UnBindPos(dto);
        }


        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <returns></returns>
        public DeviceInfoDto GetDeviceInfo()
        {
            if (_session == null) throw new Exception("请先连接AI服务");
            _session.InitAi();
            return _session.GetDeviceInfo();
        }
        public string GetScaleType()
        {
            // Returns an empty string rather than throwing when nothing is connected.
            return _session == null ? "" : _session.GetAiType().ScaleType;
        }
        /// <summary>
        /// Returns null when nothing is connected.
        /// </summary>
        public AiType CurrentAiType() => _session?.GetAiType();

        #region AI_性能强回收

        public void Trial()
        {
            if (_session == null) throw new Exception("请先连接Ai服务");
            var aiType = _session.GetAiType();
            // Capability is checked on the session's AiType before forwarding, so a session that
            // reports no trial support is never called.
            if (!aiType.SupportTrial)
                throw new Exception(aiType.Name + "不支持试用");
            _session.Trial();
        }

        public void OpenScaleSetting()
        {
            if (_session == null) throw new Exception("请先连接Ai服务");
            var aiType = _session.GetAiType();
            // Uses SupportScaleSetting, a flag separate from the calibration read and save calls
            // above, which are forwarded without any capability check.
            if (!aiType.SupportScaleSetting)
                throw new Exception(aiType.Name + "不支持原生秤盘标定");
            _session.OpenScaleSetting();
        }

        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            if (_session == null) throw new Exception("请先连接Ai服务");
            // An empty AICode or AICodeNew means clearing all learning data. When both are
            // present, one entry is deleted. Each path is gated by its own capability flag, and
            // both throw the same message.
            var aiType = _session.GetAiType();
            // 清除
            if (string.IsNullOrEmpty(dto.AICode) || string.IsNullOrEmpty(dto.AICodeNew))
            {
                if (!aiType.SupportClear)
                    throw new Exception("该算法暂未提供该功能！");
            }
            else // 删除
            {
                if (!aiType.SupportDelete)
                    throw new Exception("该算法暂未提供该功能！");
            }

            return _session.DeleteOrClearData(dto);
        }

        public LearningOperateDto ExportLearningData()
        {
            if (_session == null) throw new Exception("请先连接Ai服务");
            var aiType = _session.GetAiType();
            if (!aiType.SupportExport)
                throw new Exception("该算法暂未提供该功能！");
            return _session.ExportLearningData();
        }

        public LearningOperateDto ImportLearningData(string file)
        {
            if (_session == null) throw new Exception("请先连接Ai服务");
            var aiType = _session.GetAiType();
            if (!aiType.SupportImport)
                throw new Exception("该算法暂未提供该功能！");
            return _session.ImportLearningData(file);
        }


        public void AiManage()
        {
            if (_session == null) throw new Exception("请先连接Ai服务");
            _session.AIManage();
        }

        public string DownLoadCopyAndZip(string path, string targetPath = "")
        {
            if (_session == null) throw new Exception("请先连接Ai服务");

            // Without a target, the archive is extracted into the connected session's ExportPath.
            if (string.IsNullOrEmpty(targetPath))
            {
                targetPath = CurrentAiType().ExportPath;
            }

            // Returns the first element of KmZip.UnZip's result, or null when that result is
            // empty.
            var copies = KmZip.UnZip(path, targetPath, "");
            return copies.FirstOrDefault();
        }
        public void AIImagesAdaptor(List<Model.Responses.AiItem> aiItems)
        {
            if (_session == null) throw new Exception("请先连接Ai服务");
            _session.AIImagesAdaptor(aiItems);
        }

        public void PreLearning(List<Model.Responses.AiItem> aiItems)
        {
            if (_session == null) throw new Exception("请先连接Ai服务");
            _session.PreLearning(aiItems);
        }

        #endregion
    }
}
