using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 显示统一加载提示事件
    /// </summary>
    public class ShowLoadingEvent : PubSubEvent<string>
    {
    }
}
