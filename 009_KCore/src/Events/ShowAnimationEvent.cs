using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 显示水球动画
    /// </summary>
    public class ShowAnimationEvent:PubSubEvent<string>
    {
    }
}
