using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 修改取货提示状态为已取走
    /// </summary>
    public class TakeBallStatusEvent : PubSubEvent<string>
    {
    }
}
