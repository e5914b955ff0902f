using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 商品变更
    /// </summary>
    public class ModifySaleItemEvent : PubSubEvent<object>
    {
    }
}
