using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 扫描商品关闭加载提示事件
    /// </summary>
    public class ScanCloseLoadingEvent : PubSubEvent
    {
    }
}
