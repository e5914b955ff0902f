using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 选择优惠券事件
    /// </summary>
    public class SelectCouponsEvents : PubSubEvent<object>
    {
    }
}
