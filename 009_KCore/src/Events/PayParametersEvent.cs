using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 支付方式数据接收
    /// </summary>
    public class PayParametersEvent: PubSubEvent<string>
    { }
}
