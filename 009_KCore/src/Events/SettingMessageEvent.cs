using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 显示系统配置菜单
    /// </summary>
    public class SettingMessageEvent:PubSubEvent<string>
    {
    }
}
