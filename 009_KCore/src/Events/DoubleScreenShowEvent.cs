using J.Core.Events;
using K.Core.Definition;

namespace K.Core.Events
{
    /// <summary>
    /// 双屏显示事件
    /// </summary>
    public class DoubleScreenShowEvent : PubSubEvent<string>
    {
    }
}
