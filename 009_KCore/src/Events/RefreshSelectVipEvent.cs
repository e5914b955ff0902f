using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 工作区 余额不足选择会员重新结算事件
    /// </summary>
    public class RefreshSelectVipEvent : PubSubEvent<object>
    {
    }
}
