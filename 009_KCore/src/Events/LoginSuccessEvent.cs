using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 登录成功事件
    /// </summary>
    public class LoginSuccessEvent : PubSubEvent
    {
    }
}
