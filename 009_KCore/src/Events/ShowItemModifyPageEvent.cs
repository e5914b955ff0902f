using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 车销 盘点单 进入新增页事件
    /// </summary>
    public class ShowItemModifyPageEvent : PubSubEvent<object>
    {
    }
}
