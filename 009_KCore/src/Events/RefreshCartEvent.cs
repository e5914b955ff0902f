using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 工作区 购物车刷新事件
    /// </summary>
    public class RefreshCartEvent : PubSubEvent<object>
    {
    }
}
