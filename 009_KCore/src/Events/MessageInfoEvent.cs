using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 显示欢迎词和广告的配置数据
    /// </summary>
    public class MessageInfoEvent:PubSubEvent<object>
    {
    }
}
