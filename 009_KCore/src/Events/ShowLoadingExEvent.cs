using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 关闭统一加载提示事件
    /// </summary>
    public class ShowLoadingExEvent : PubSubEvent<string>
    {
    }
}
