using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 销售模式重启结果
    /// </summary>
    public class PracticeRestartEvent : PubSubEvent
    {
    }
}
