using J.Core.Events;
using J.Core.Logging;

namespace K.Core.Events
{
    /// <summary>
    /// 显示会员充值预结账事件
    /// </summary>
    public class VipPayEvent : PubSubEvent<string>
    {
    }
}
