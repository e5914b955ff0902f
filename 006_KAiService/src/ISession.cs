/*
 * Defines the operations a caller uses to drive one AI recognition session: identify its AI type,
 * initialise the session, the AI and the camera, bind or unbind a POS, read and save the scale
 * image and settings, detect products, record feedback, and delete, export, import or pre-learn
 * recognition data.
 */
using K.AiService.dtos;
using K.Model.Responses;
using K.Service.Dtos.Ai;
using System.Collections.Generic;

namespace K.AiService
{
    internal interface ISession
    {
        AiType GetAiType();

        void Init();

        void InitAi();

        void SetCamera(int cameraIndex);

        void InitPos(InitPOSDto dto);

        ScaleBitmapDto GetScaleBitmap();

        ScaleSettingDto GetScaleSetting();

        void SaveScaleSetting(ScaleSettingDto dto);

        AutoDetectDataDto AutoDetect();

        void SetFeedBack(SetFeedBackDto dto);

        SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto);

        void UnBindPos(UnBindPosDto dto);

        DeviceInfoDto GetDeviceInfo();

        void Trial();

        void OpenScaleSetting();

        K.Service.Dtos.Ai.LearningOperateDto DeleteOrClearData(K.Service.Dtos.Ai.DeleteDto dto);

        K.Service.Dtos.Ai.LearningOperateDto ExportLearningData();

        K.Service.Dtos.Ai.LearningOperateDto ImportLearningData(string file);

        void AIManage();

        /// <summary>
        /// AIImagesAdaptor and PreLearning take Model.Responses.AiItem, which is a different type
        /// from the AiItem declared in K.AiService.dtos.
        /// </summary>
        void AIImagesAdaptor(List<Model.Responses.AiItem> aiItems);

        void AIImagesAdaptorByTask(string path, bool reAdaptor);

        void PreLearning(List<Model.Responses.AiItem> aiItems);
    }
}
