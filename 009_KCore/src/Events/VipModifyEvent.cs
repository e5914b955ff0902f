using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 会员资料变更事件
    /// </summary>
    public class VipModifyEvent : PubSubEvent
    { }
}
