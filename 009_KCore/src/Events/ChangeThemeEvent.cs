using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 改变主题事件
    /// </summary>
    public class ChangeThemeEvent : PubSubEvent<string>
    {
    }
}
