using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 停止等待支付界面
    /// </summary>
    public class PayWaitHideEvent : PubSubEvent<string>
    {
    }
}
