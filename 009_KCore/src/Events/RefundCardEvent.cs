using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 会员退会事件
    /// </summary>
    public class RefundCardEvent : PubSubEvent
    {
    }
}
