using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 隐藏或者显示键盘事件
    /// </summary>
    public class HideKeybordEvent : PubSubEvent
    { }
}
