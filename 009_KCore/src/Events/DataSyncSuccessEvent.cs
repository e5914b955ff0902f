using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 数据下传完成事件
    /// </summary>
    public class DataSyncSuccessEvent : PubSubEvent
    {
    }
}
