using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 显示打印数量事件
    /// </summary>
    public class PrintCountTakeEvent : PubSubEvent<string>
    {
    }
}
