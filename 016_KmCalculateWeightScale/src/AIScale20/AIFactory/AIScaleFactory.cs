using System;
using System.IO;

namespace Km_CalculateWeightScale.AIScale20.AIFactory
{
    /// <summary>
    /// AI算法工厂
    /// </summary>
    public static class AIScaleFactory
    {
        /// <summary>
        /// 根据配置文件获取AI算法具体实现
        /// </summary>
        /// <returns></returns>
        public static IAiJob GetAiJob()
        {
            // The setting is read once per call, so a changed setting takes effect only on the
            // next call to GetAiJob.
            var productcode = Km_WmAceSetting.ProductCode;
            // An empty or missing setting is written back as "NONE", so later reads see a valid
            // code instead of repeating this branch.
            if (string.IsNullOrEmpty(productcode))
            {
                LoggerAI.LogInfo("检测到未设置算法，自动设置为NONE");
                Km_WmAceSetting.ProductCode = "NONE";
                productcode = "NONE";
            }
            IAiJob aiJob = null;
            // The match is exact and case-sensitive: "wm" or "NONE " falls through to default.
            switch (productcode)
            {
                case "Wm": //科脉海豚算法
                    aiJob = new AiJob_Wm();
                    break;
                case "Wintec": //evrorix&中科联合算法算法
                    aiJob = new AiJobWintec();
                    break;
                case "BLS": //佰伦斯AI识别算法
                    aiJob = new AiJob_BLS();
                    break;
                case "Evdaren": //由图AI识别算法
                    aiJob = new AiJob_Evdaren();
                    break;
                case "SF": //食方AI识别算法
                    aiJob = new AiJob_SF();
                    break;
                case "OS": //傲视
                    aiJob = new AiJob_OS();
                    break;
                case "Craft": //畅识
                    aiJob = new AiJob_Craft();
                    break;
                case "SQN":   //小象
                    aiJob = new AiJob_SQN();
                    break;
                case "NONE":
                    aiJob = new Aijob_NONE();
                    break;
                // An unknown code is logged but never thrown; the scale keeps running with the
                // no-engine job, and the bad value stays in the setting.
                default:
                    LoggerAI.LogError("检测到异常的算法编码值" + productcode);
                    aiJob = new Aijob_NONE();
                    break;
            }
            return aiJob;
        }

        /// <summary>
        /// 获取可选择的AI识别算法
        /// </summary>
        /// <returns></returns>
        public static System.Collections.Generic.List<AIProduct> GetProducts()
        {
            // Every code listed here needs a matching case in GetAiJob, or picking it silently
            // yields the no-engine job.
            var rest = new System.Collections.Generic.List<AIProduct>
            {
                new AIProduct{ProductCode="NONE",ProductName="无"},
                new AIProduct{ProductCode="Wm",ProductName="科脉海豚算法"},
                new AIProduct{ProductCode="SF",ProductName="食方AI识别算法"},
                new AIProduct{ProductCode="Evdaren",ProductName="由图AI识别算法"},
                new AIProduct{ProductCode="BLS",ProductName="佰伦斯AI识别算法"},
                new AIProduct{ProductCode="Wintec",ProductName="evrorix&中科联合算法"},
                new AIProduct{ProductCode="OS",ProductName="傲视AI识别算法"},
                new AIProduct{ProductCode="Craft",ProductName="畅识算法"},
                new AIProduct{ProductCode="SQN",ProductName="六小象识别算法"},
            };
            return rest;
        }
    }

    /// <summary>
    /// AI算法接口
    /// </summary>
    public abstract class IAiJob
    {
        /// <summary>
        /// 初始化模型引擎
        /// </summary>
        /// <returns></returns>
        public abstract int Init();

        /// <summary>
        /// 绑定设备
        /// </summary>
        /// <param name="str_snno"></param>
        /// <returns></returns>
        public abstract int BindPos(string str_snno = "");

        /// <summary>
        /// 设置摄像头
        /// </summary>
        /// <returns></returns>
        public abstract int SetCamera(int num = 0);

        /// <summary>
        /// 保存摄像头设置信息
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public abstract int SaveCameraPoint(int x, int y, int width, int height);

        /// <summary>
        /// 获取摄像头设置信息
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public abstract int GetCameraPoint(ref int x, ref int y, ref int width, ref int height);

        /// <summary>
        /// 解绑设备
        /// </summary>
        /// <param name="str_snno"></param>
        /// <returns></returns>
        public abstract int UnBindPos(string str_snno);

        /// <summary>
        /// 导出商品特征信息
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public abstract int Export(out string path);

        /// <summary>
        /// 导入商品特征信息
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public abstract int Import(string path);

        /// <summary>
        /// 清空特征信息
        /// </summary>
        /// <returns></returns>
        public abstract int Clear();

        /// <summary>
        /// 删除特征信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public abstract int DelItem(LocalItemInfo info);

        /// <summary>
        /// 清空资源，关闭模型
        /// </summary>
        /// <returns></returns>
        public abstract int UnInit();

        /// <summary>
        /// 识别图片匹配商品
        /// </summary>
        /// <param name="rsp"></param>
        /// <returns></returns>
        public abstract int MachingItem(ref Km_MatchRsp rsp);

        /// <summary>
        /// 将修正信息反馈AI
        /// </summary>
        /// <param name="info">修正信息</param>
        /// <param name="rsp">匹配信息</param>
        /// <returns></returns>
        public abstract int FeedBack(LocalItemInfo info, Km_MatchRsp rsp);

        /// <summary>
        /// 将手动添加商信息反馈AI
        /// </summary>
        /// <param name="sessionid"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public abstract int FeedBack_Hand(string sessionid, LocalItemInfo info);//为了兼容佰伦斯

        /// <summary>
        /// 获取过去的图片
        /// </summary>
        /// <returns></returns>
        public abstract int GetBitmap(out byte[] pic);

        /// <summary>
        /// 根据错误码返回提示信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public abstract string ConvertMsgByCode(int code);

        /// <summary>
        /// 获取商品图片
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="ImagPath"></param>
        /// <returns></returns>
        public virtual int GetImag(string code, string name, ref string ImagPath)
        {
            // The default image methods report 0 without touching ImagPath, so callers must not
            // treat 0 as proof that a path was filled.
            return 0;
        }

        /// <summary>
        /// 下载商品图片
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="ImagPath"></param>
        /// <returns></returns>
        public virtual int DownImag(string code, string name, ref string ImagPath)
        {
            return 0;
        }

        /// <summary>
        /// 检测sn码
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="Msg"></param>
        /// <returns></returns>
        public virtual int CheckSnNo(string sn, out string Msg)
        {
            // The default check accepts any serial and echoes it back as the message.
            Msg = sn;
            return 0;
        }

        /// <summary>
        /// 获取截取后的图片
        /// </summary>
        /// <returns></returns>
        public virtual int GetBitmap_Cut(out byte[] pic)
        {
            // Engines that do not crop fall back to the full captured image.
            return GetBitmap(out pic);
        }

        /// <summary>
        /// 获取界面信息
        /// </summary>
        /// <returns></returns>
        public virtual UIInfo GetUIInfo()
        {
            // By default all management buttons show, while pre-match and match-count stay hidden
            // until an engine opts in.
            return new UIInfo { ExportVisible = true, ImportVisible = true, ImageVisible = true, ProbationVisible = true, ClearVisible = true, UnBindVisible = true,PreMatchVisible=false,MatchCntVisible=false };
        }

        /// <summary>
        /// 修复本地数据
        /// </summary>
        /// <returns></returns>
        public virtual int SysnItem(System.Collections.Generic.List<ItemImaPath> items)
        {
            return 0;
        }

        /// <summary>
        /// 打开试用商品识别
        /// </summary>
        /// <returns></returns>
        public virtual int Probation()
        {
            return 0;
        }

        /// <summary>
        /// 批量更新图片数据
        /// </summary>
        /// <returns></returns>
        public virtual int GetBatchMatchImages()
        {
            return 0;
        }

        /// <summary>
        /// 下载商品图片
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="ImagPath"></param>
        /// <returns></returns>
        public virtual int DownImag_new(string code, string name, ref string ImagPath)
        {
            return 0;
        }

        /// <summary>
        /// 获取配置的摄像头位置
        /// </summary>
        /// <returns></returns>
        public virtual Km_CalculateWeightScale.Entity.CameraPointSetting GetCameraPoint()
        {
            // Callers must handle null, which means the engine keeps no structured camera region.
            return null;
        }

        /// <summary>
        /// 保存摄像头配置信息
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public virtual int SaveCameraPoint(Entity.CameraPointSetting pointSet)
        {
            return 0;
        }

        /// <summary>
        /// 是否需要启动画线工具
        /// </summary>
        /// <returns></returns>
        public virtual bool OpenDrawPolygon()
        {
            return false;
        }

        /// <summary>
        /// 是否打开摄像头区域外检测
        /// </summary>
        /// <returns></returns>
        public virtual bool OpenCameraAreaOut() { return false; }
        /// <summary>
        /// 是否支持从工作站下载商品信息
        /// </summary>
        /// <returns></returns>
        public virtual bool ImportFromCloud()
        {
            return false;
        }
        /// <summary>
        /// 获取播报内容 add 20230209
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual string GetItemSpeech(LocalItemInfo item)
        {
            string msg = "";
            try
            {
                // The price is spoken only when the setting is on and the item type is 0; other
                // types, and the setting off, speak the name alone.
                if (!Km_WmAceSetting.SpeedMoney || item.ItemType != 0)
                {
                    msg=item.ItemName;
                }
                else
                {
                    // Weight comes from the scale's shared state as text; if it does not parse,
                    // the catch below yields an empty message instead of a bare name.
                    double weight = double.Parse(Km_CalculateWeightScale.Km_ScaleCommon.km_scalefun.ScaleParm.Weight);
                    double money= Common.CommonHelper.GetMoney(item, weight);

                    // A zero or negative price, such as an empty pan, drops the amount and speaks
                    // the name only.
                    if (money>0)
                    {
                        // The price is formatted with default double formatting, so 12.5 is spoken
                        // as "苹果12.5元" and many decimal digits are not trimmed.
                        msg= string.Format("{0}{1}元", item.ItemName, money);
                    }
                    else
                    {
                        msg = item.ItemName;
                    }
                    
                }
            }
            catch(Exception ex)
            {
               
                // Failures give an empty string, so the caller must be ready to speak nothing.
                msg = "";
                LoggerAI.LogError("获取播报文本异常:"+ex.Message);
            }

            return msg;

        }

        /// <summary>
        /// 获取商品图片
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="ImagPath"></param>
        /// <returns></returns>
        public virtual Km_CalculateWeightScale.Entity.DownImageMultiResponse DownImageMulti(string code, string name)
        {
            string ImagPath="";
            // The multi-image result wraps the single download, with its message taken from the
            // same code lookup, and never offers other URLs.
            var ret= DownImag(code, name, ref ImagPath);
            return new Entity.DownImageMultiResponse
            {
                RetCode= ret,
                RetMsg= ConvertMsgByCode(ret),
                Path= ImagPath,
                OtherUrl=null
            };
        }
        /// <summary>
        /// 检索本地图片，需秤主动获取到该次识别的图片并附带商品编码和商品名
        /// </summary>
        public virtual void GetLocalPic(string code="",string name="")
        {

        }

        /// <summary>
        /// 获取服务器信息
        /// </summary>
        /// <returns></returns>
        public virtual Km_CalculateWeightScale.Entity.SDKDownParm GetDownParm()
        {
            // A null result means the engine has no server to download from.
            return null;

        }

        /// <summary>
        /// 检测授权文件
        /// </summary>
        /// <returns></returns>
        public virtual bool CheckFile()
        {
            // The default treats the licence file as present, so engines without licensing are
            // never blocked.
            return true;
        }
        /// <summary>
        /// 获取试用次数
        /// </summary>
        /// <returns></returns>
        public virtual int GetProbationNum()
        {
            return 0;

        }

        /// <summary>
        /// 获取动态补录信息
        /// </summary>
        /// <returns></returns>
        public virtual string GetVerTip()
        {
            return ""; 
        }

        /// <summary>
        /// 获取模型类型 add 2024/6/4
        /// </summary>
        /// <returns></returns>
        public virtual Entity.ModelInfo GetModelInfo()
        {
            // Engines that do not override this report no model switching and no device info, so
            // ChangeModel's default 0 is not reached through the UI.
            return new Entity.ModelInfo
            {
                ModelSupport=false,
                DeviceInfoSupport=false
            };
        }

        /// <summary>
        /// 切换模型类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public virtual int ChangeModel(Entity.ModelType type)
        {
          
            return 0;

        }
    }
}
