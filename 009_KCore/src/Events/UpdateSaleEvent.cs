using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 更新购物车状态变化事件
    /// </summary>
    public class UpdateSaleEvent : PubSubEvent<string>
    {
    }
}
