using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 会员充值扫码枪扫描事件
    /// </summary>
    public class PollVipPayEvent:PubSubEvent<string>
    {
    }
}
