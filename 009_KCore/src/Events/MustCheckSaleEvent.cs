using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 修改商品资料必须核查
    /// </summary>
    public class MustCheckSaleEvent : PubSubEvent
    { }
}
