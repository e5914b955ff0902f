using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 刷新取货提示事件
    /// </summary>
    public class RefreshTakeEvent : PubSubEvent
    {
    }
}
