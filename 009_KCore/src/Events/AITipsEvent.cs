/*
 * Event whose subscribers receive an AITipData pair of icon type and message text.
 */
using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// AI提示事件
    /// </summary>
    public class AITipsEvent : PubSubEvent<AITipData>
    {
    }

    public class AITipData
    {
        public string IconType { get; set; }
        public string Message { get; set; }
    }
}
