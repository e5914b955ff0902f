using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 会员开卡事件
    /// </summary>
    public class VipOpenCardEvent : PubSubEvent
    { }
}
