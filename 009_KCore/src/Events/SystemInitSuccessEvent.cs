using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 系统初始化成功
    /// </summary>
    public class SystemInitSuccessEvent : PubSubEvent
    { }
}
