using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 加载会员充值单列表事件
    /// </summary>
    public class LoadVipPayListEvent : PubSubEvent<string>
    {
    }
}
