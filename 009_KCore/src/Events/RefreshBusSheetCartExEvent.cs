using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 车销 盘点单 刷新购物车
    /// </summary>
    public class RefreshBusSheetCartExEvent : PubSubEvent<object>
    {

    }
}
