using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 会员补卡事件
    /// </summary>
    public class ReplaceCardEvent : PubSubEvent
    { }
}
