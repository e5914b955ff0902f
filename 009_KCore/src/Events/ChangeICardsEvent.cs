using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 改变I卡会员事件
    /// </summary>
    public class ChangeICardsEvent:PubSubEvent
    {
    }
}
