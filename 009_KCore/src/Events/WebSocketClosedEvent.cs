using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// WebSocket关闭事件
    /// </summary>
    public class WebSocketClosedEvent : PubSubEvent<string>
    {
    }
}
