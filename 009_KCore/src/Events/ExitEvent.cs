using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 退出系统事件
    /// </summary>
    public class ExitEvent : PubSubEvent<string>
    {
    }
}
