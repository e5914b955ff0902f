using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 取消停止播放托盘广告
    /// </summary>
    public class TakeShowEvent:PubSubEvent<string>
    {
    }
}
