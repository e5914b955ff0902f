using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 返回心跳的相应信息
    /// </summary>
    public class HeartbeatEvent:PubSubEvent<object>
    {
    }
}
