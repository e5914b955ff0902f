using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 视频播放提示
    /// </summary>
    public class VideoInfoEvent : PubSubEvent<object>
    { }
}
