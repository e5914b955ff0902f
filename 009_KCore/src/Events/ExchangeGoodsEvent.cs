using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 兑换物品事件
    /// </summary>
    public class ExchangeGoodsEvent : PubSubEvent
    {
    }
}
