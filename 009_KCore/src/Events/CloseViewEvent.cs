using J.Core.Events;
using K.Core.Definition;

namespace K.Core.Events
{
    /// <summary>
    /// 关闭视图事件
    /// </summary>
    public class CloseViewEvent : PubSubEvent<string>
    {
    }
}
