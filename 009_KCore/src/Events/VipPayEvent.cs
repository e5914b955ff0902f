using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 显示会员充值预结账事件
    /// </summary>
    public class VipPayEvent : PubSubEvent<string>
    {
    }
}
