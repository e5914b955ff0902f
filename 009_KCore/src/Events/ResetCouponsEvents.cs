using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 优惠券变化时刷新购物车数据
    /// </summary>
    public class ResetCouponsEvents : PubSubEvent<object>
    {
    }
}
