using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 取货提示事件
    /// </summary>
    public class TakeInfoEvent : PubSubEvent<object>
    {
    }
}
