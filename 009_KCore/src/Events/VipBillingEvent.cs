using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 挂起应收支付功能
    /// </summary>
    public class VipBillingEvent : PubSubEvent
    { }
}
