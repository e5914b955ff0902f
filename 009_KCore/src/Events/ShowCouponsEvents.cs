using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 显示优惠券对话框
    /// </summary>
    public class ShowCouponsEvents : PubSubEvent<object>
    {
    }
}
