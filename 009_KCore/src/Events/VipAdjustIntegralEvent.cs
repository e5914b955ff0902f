using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 会员增减积分事件
    /// </summary>
    public class VipAdjustIntegralEvent : PubSubEvent
    { }
}
