using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 预先加载保存其他商品组件
    /// </summary>
    public class ItamOtherEvent : PubSubEvent<string>
    {
    }
}
