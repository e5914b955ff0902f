using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 添加商品事件 
    /// </summary>
    public class AddItemEvent : PubSubEvent<object>
    {

    }

}
