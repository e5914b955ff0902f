using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 刷新取货球界面事件
    /// </summary>
    public class TakeBallRefreshEvent : PubSubEvent<string>
    {
    }
}
