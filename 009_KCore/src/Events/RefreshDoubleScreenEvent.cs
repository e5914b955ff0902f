using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 刷新收银台双屏事件
    /// </summary>
    public class RefreshDoubleScreenEvent : PubSubEvent<object>
    {
    }
}
