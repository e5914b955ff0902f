using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 工作区 订单查询刷新
    /// </summary>
    public class RefreshOrderQueryEvent : PubSubEvent<object>
    {
    }
}
