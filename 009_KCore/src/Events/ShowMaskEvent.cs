using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 显示整理购物车遮罩事件
    /// </summary>
    public class ShowMaskEvent : PubSubEvent
    {
    }
}
