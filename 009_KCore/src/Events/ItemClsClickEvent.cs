using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 收银台清空操作事件
    /// </summary>
    public class ItemClsClickEvent : PubSubEvent<object>
    {
    }
}
