using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 快捷支付输入接收参数
    /// </summary>
    public class FastPaymentEvent : PubSubEvent<object>
    {
    }
}
