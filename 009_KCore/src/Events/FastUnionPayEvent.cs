using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 快捷支付事件
    /// </summary>
    public class FastUnionPayEvent : PubSubEvent<object>
    {
    }
}
