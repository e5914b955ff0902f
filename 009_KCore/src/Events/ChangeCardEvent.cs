using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 改变会员事件,从Center2Section中的用户设置处获取数据
    /// </summary>
    public class ChangeCardEvent:PubSubEvent
    {
    }
}
