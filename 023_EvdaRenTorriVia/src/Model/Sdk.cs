using Newtonsoft.Json;
using System.Collections.Generic;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 摄像头画面
    /// </summary>
    public partial class GetCameraStreamReply
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// Base64后的图片
        /// </summary>
        [JsonProperty("image", NullValueHandling = NullValueHandling.Ignore)]
        public string Image { get; set; }
    }

    /// <summary>
    /// 打开指定的摄像头
    /// </summary>
    public partial class OpenCameraRequest
    {
        /// <summary>
        /// SDK接口指定摄像头的ID
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }
    }

    /// <summary>
    /// 插件包的设备信息
    /// </summary>
    public partial class GetDeviceInfoReply
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 设备的序列号
        /// </summary>
        [JsonProperty("serial", NullValueHandling = NullValueHandling.Ignore)]
        public string Serial { get; set; }

        /// <summary>
        /// 序列号是否已激活
        /// </summary>
        [JsonProperty("activate", NullValueHandling = NullValueHandling.Ignore)]
        public bool Activate { get; set; }
    }

    /// <summary>
    /// 同步PLU
    /// </summary>
    public partial class PluSyncRequest
    {
        /// <summary>
        /// PLU数据
        /// </summary>
        [JsonProperty("plu", NullValueHandling = NullValueHandling.Ignore)]
        public List<Plu> Plu { get; set; }
    }

    /// <summary>
    /// 激活参数设置
    /// </summary>
    public partial class ActivateRequest
    {
        /// <summary>
        /// 配置文件内容
        /// </summary>
        [JsonProperty("license", NullValueHandling = NullValueHandling.Ignore)]
        public string License { get; set; }

        /// <summary>
        /// 配置文件的签名
        /// </summary>
        [JsonProperty("sign", NullValueHandling = NullValueHandling.Ignore)]
        public string Sign { get; set; }
    }

    /// <summary>
    /// 删除指定PLU对应的学习数据
    /// </summary>
    public partial class RemovePluStudyDataRequest
    {
        /// <summary>
        /// 软件ID
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }
    }

    /// <summary>
    /// 获取学习数据
    /// </summary>
    public partial class GetStudyDataReply
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 学习数据
        /// </summary>
        [JsonProperty("study_data", NullValueHandling = NullValueHandling.Ignore)]
        public StudyData StudyData { get; set; }
    }

    /// <summary>
    /// 设置PLU数据学习数据，如果学习数据中不存在对应PLU，则会替换当前PLU数据
    /// </summary>
    public partial class SetStudyDataRequest
    {
        /// <summary>
        /// 学习数据
        /// </summary>
        [JsonProperty("study_data", NullValueHandling = NullValueHandling.Ignore)]
        public StudyData StudyData { get; set; }
    }

    /// <summary>
    /// 标记学习数据
    /// </summary>
    public partial class StudyModeMarkRequest
    {
        /// <summary>
        /// SDK接口指定摄像头的ID
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }

        /// <summary>
        /// 需要标记的PLU
        /// </summary>
        [JsonProperty("plu", NullValueHandling = NullValueHandling.Ignore)]
        public Plu Plu { get; set; }
    }

    /// <summary>
    /// 标品优化输出功能开启和关闭
    /// </summary>
    public partial class SwitchOutputOptRequest
    {
        /// <summary>
        /// 开启【true】 or 关闭【false】
        /// </summary>
        [JsonProperty("open", NullValueHandling = NullValueHandling.Ignore)]
        public bool Open { get; set; }
    }

    /// <summary>
    /// 强制标记指定PLU
    /// </summary>
    public partial class AiMarkRequest
    {
        /// <summary>
        /// SDK接口指定摄像头的ID
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }

        /// <summary>
        /// 指定的PLU
        /// </summary>
        [JsonProperty("plu", NullValueHandling = NullValueHandling.Ignore)]
        public Plu Plu { get; set; }
    }

    /// <summary>
    /// 校正学习数据的纠正参数
    /// </summary>
    public partial class CorrectStudyDataRequest
    {
        /// <summary>
        /// 设置摄像头id
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }

        /// <summary>
        /// 设置纠正PLU
        /// </summary>
        [JsonProperty("plu", NullValueHandling = NullValueHandling.Ignore)]
        public string Plu { get; set; }
    }

    /// <summary>
    /// 获取摄像头列表
    /// </summary>
    public partial class GetCameraListReply
    {
        /// <summary>
        /// 返回结果
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 摄像头列表
        /// </summary>
        [JsonProperty("devices", NullValueHandling = NullValueHandling.Ignore)]
        public List<Device> Devices { get; set; }
    }

    /// <summary>
    /// 删除PLU数据
    /// </summary>
    public partial class DeletePluDataRequest
    {
        /// <summary>
        /// 软件ID
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }
    }

    /// <summary>
    /// 设置门店信息
    /// </summary>
    public partial class EditShopInfoRequest
    {
        /// <summary>
        /// 门店名
        /// </summary>
        [JsonProperty("shop_name", NullValueHandling = NullValueHandling.Ignore)]
        public string ShopName { get; set; }

        /// <summary>
        /// 门店号
        /// </summary>
        [JsonProperty("shop_number", NullValueHandling = NullValueHandling.Ignore)]
        public string ShopNumber { get; set; }
    }

    /// <summary>
    /// 进行PLU匹配
    /// </summary>
    public partial class PluMatchRequest
    {
        /// <summary>
        /// 匹配参数
        /// </summary>
        [JsonProperty("search", NullValueHandling = NullValueHandling.Ignore)]
        public string Search { get; set; }

        /// <summary>
        /// SDK接口指定摄像头的ID
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }
    }

    /// <summary>
    /// PLU匹配返回值
    /// </summary>
    public partial class PluMatchReply
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 匹配结果
        /// </summary>
        [JsonProperty("match_datas", NullValueHandling = NullValueHandling.Ignore)]
        public List<MatchData> MatchDatas { get; set; }
    }

    /// <summary>
    /// 修改指定PLU的锁定状态
    /// </summary>
    public partial class UpdatePluStatusRequest
    {
        /// <summary>
        /// 需要锁定或者解锁的PLU
        /// </summary>
        [JsonProperty("plu", NullValueHandling = NullValueHandling.Ignore)]
        public Plu Plu { get; set; }
    }

    /// <summary>
    /// 识别请求，包括识别、重标记、手动匹配、搜索功能
    /// </summary>
    public partial class AiMatchingRequest
    {
        /// <summary>
        /// SDK接口指定摄像头的ID
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }

        /// <summary>
        /// 识别方式，默认属于自动识别
        /// </summary>
        [JsonProperty("matching_type", NullValueHandling = NullValueHandling.Ignore)]
        public MatchingType MatchingType { get; set; }

        /// <summary>
        /// 标记类型，默认属于无操作
        /// </summary>
        [JsonProperty("mark_type", NullValueHandling = NullValueHandling.Ignore)]
        public MarkType MarkType { get; set; }

        /// <summary>
        /// 指定的PLU
        /// </summary>
        [JsonProperty("palmcode", NullValueHandling = NullValueHandling.Ignore)]
        public string Palmcode { get; set; }

        /// <summary>
        /// 搜索匹配词
        /// </summary>
        [JsonProperty("search", NullValueHandling = NullValueHandling.Ignore)]
        public string Search { get; set; }
    }

    /// <summary>
    /// 识别请求返回体
    /// </summary>
    public partial class AiMatchingReply
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 置信列表
        /// </summary>
        [JsonProperty("ai_result", NullValueHandling = NullValueHandling.Ignore)]
        public List<AiResult> AiResult { get; set; }
    }

    /// <summary>
    /// 获取摄像头对应的识别区域
    /// </summary>
    public partial class GetCameraAreaReply
    {
        /// <summary>
        /// 状态码
        /// </summary>
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// 摄像头
        /// </summary>
        [JsonProperty("cam_area", NullValueHandling = NullValueHandling.Ignore)]
        public Area CamArea { get; set; }
    }

    /// <summary>
    /// 设置摄像头对应的识别区域
    /// </summary>
    public partial class SetCameraAreaRequest
    {
        /// <summary>
        /// 摄像头
        /// </summary>
        [JsonProperty("cam_area", NullValueHandling = NullValueHandling.Ignore)]
        public Area CamArea { get; set; }

        /// <summary>
        /// SDK接口指定摄像头的ID
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }
    }

}
