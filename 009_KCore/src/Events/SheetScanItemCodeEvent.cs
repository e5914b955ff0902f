using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 车销 盘点单 扫描事件
    /// </summary>
    public class SheetScanItemCodeEvent : PubSubEvent<object>
    {

    }
}
