using System.Collections.Generic;
using K.Model.Responses;
using K.Service.Dtos.Ai;

namespace K.Service
{
    /// <summary>
    /// AI商品识别服务: one session per engine, the current one chosen by Connect.
    /// </summary>
    public interface IAiService
    {
        void AddSessions(List<string> ids);
        bool IsOpenAi();
        void SetAiPending(bool isPending);
        bool IsAiPending();
        List<AiType> GetAiTypes();
        void SwitchAi(bool isOpenAi);
        /// <summary>
        /// Picks the current session by AiType.Type, and the calls below go to that session.
        /// </summary>
        void Connect(string type);
        void Init();
        void SetCamera(int cameraIndex);
        void InitPos(InitPOSDto dto);
        ScaleBitmapDto GetScaleBitmap();
        ScaleSettingDto GetScaleSetting();
        void SaveScaleSetting(ScaleSettingDto dto);
        AutoDetectDataDto AutoDetect();
        void SetFeedBack(SetFeedBackDto dto);
        void UnBindPos(UnBindPosDto dto);
        DeviceInfoDto GetDeviceInfo();
        string GetScaleType();
        AiType CurrentAiType();
        void Trial();
        void OpenScaleSetting();
        LearningOperateDto DeleteOrClearData(DeleteDto dto);
        LearningOperateDto ExportLearningData();
        LearningOperateDto ImportLearningData(string file);
        void AiManage();
        string DownLoadCopyAndZip(string path, string targetPath = "");
        /// <summary>
        /// Writes a download task file, then fetches product images into the match folder.
        /// </summary>
        void AIImagesAdaptor(List<AiItem> aiItems);
        /// <summary>
        /// Sends the product catalogue to the engine.
        /// </summary>
        void PreLearning(List<AiItem> aiItems);
    }
}
