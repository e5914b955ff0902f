using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 退货功能
    /// </summary>
    public class RefundEvent : PubSubEvent
    { }
}
