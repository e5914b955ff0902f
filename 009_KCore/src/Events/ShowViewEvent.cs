using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 整理购物车参数事件
    /// </summary>
    public class ShowViewEvent : PubSubEvent<object>
    {
    }
}
