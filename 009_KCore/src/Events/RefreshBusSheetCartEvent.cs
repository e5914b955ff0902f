using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 车销 刷新购物车
    /// </summary>
    public class RefreshBusSheetCartEvent : PubSubEvent<object>
    {

    }
}
