using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 商品购买 关闭等待事件
    /// </summary>
    public class ItemBuyCloseLoadingEvent : PubSubEvent<object>
    {
    }
}
