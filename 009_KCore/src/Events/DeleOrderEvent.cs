using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 商品明细删除事件
    /// </summary>
    public class DeleOrderEvent:PubSubEvent
    {
    }
}
