using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 工作区 订单查询详情界面刷新
    /// </summary>
    public class RefreshOrderQueryStateEvent : PubSubEvent<object>
    {
    }
}
