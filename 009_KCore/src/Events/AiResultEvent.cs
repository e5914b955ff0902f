using System.Collections.Generic;

namespace K.Core.Events
{
    /// <summary>
    /// AI结果事件来源于网络WebSocket
    /// </summary>
    public class AiResultEvent : J.Core.Events.PubSubEvent<AiResultData>
    {

    }

    /// <summary>
    /// AI结果数据
    /// </summary>
    public class AiResultData
    {
        public AiResultData()
        {
            // Items starts as an empty list, so readers needn't check for null unless it is later
            // set to null.
            Items = new List<string>();
        }
        /// <summary>
        /// Content
        /// </summary>
        /// <remarks>
        /// 0000 匹配到查询结果
        /// -1   AI识别失败
        /// </remarks>
        public string Code { get; set; }

        /// <summary>
        /// Items 商品编码
        /// </summary>
        public List<string> Items { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }
    }
}
