using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 商品查询 关闭等待事件入口
    /// </summary>
    public class SelectitemCloseLoadingEvent : PubSubEvent<object>
    {
    }
}
