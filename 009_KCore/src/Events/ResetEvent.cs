using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 重启系统事件
    /// </summary>
    public class ResetEvent : PubSubEvent<string>
    {
    }
}
