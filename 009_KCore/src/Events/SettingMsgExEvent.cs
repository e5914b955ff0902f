using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 系统菜单 Ex
    /// </summary>
    public class SettingMsgExEvent : PubSubEvent<object>
    {
    }
}
