using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 刷新会员充值单单据提示事件
    /// </summary>
    public class RefreshVipPayListEvent : PubSubEvent<object>
    {
    }
}
