using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 有编辑
    /// </summary>
    public class AiEditEvent : PubSubEvent
    {
    }
}
