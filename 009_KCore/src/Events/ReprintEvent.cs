using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 打印小票事件
    /// </summary>
    public class ReprintEvent : PubSubEvent
    {
    }
}
