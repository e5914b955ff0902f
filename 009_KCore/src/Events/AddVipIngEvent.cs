using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 加载数据
    /// </summary>
    public class AddVipIngEvent : PubSubEvent<bool>
    {
    }
}
