using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 练习模式提示
    /// </summary>
    public class PracticeTipsEvent : PubSubEvent<string>
    {
    }
}
