using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 扫码枪支付扫描事件
    /// </summary>
    public class PollPayEvent : PubSubEvent<string>
    {
    }
}
