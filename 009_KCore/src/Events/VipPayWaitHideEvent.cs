using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 停止等待会员充值对话框事件
    /// </summary>
    public class VipPayWaitHideEvent :PubSubEvent<string>
    {
    }
}
