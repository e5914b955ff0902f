using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 发送新取货提示事件
    /// </summary>
    public class NewTakeEvent : PubSubEvent
    {
    }
}
