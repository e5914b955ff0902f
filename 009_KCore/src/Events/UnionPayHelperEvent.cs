using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 银联助手事件
    /// </summary>
    public class UnionPayHelperEvent : PubSubEvent
    { 
    }
}
