using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 批量盘点详情完成事件
    /// </summary>
    public class InventoryDetailOverEvent : PubSubEvent<object>
    {
    }
}
