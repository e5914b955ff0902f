using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 工作区 收银台获取获取焦点
    /// </summary>
    public class CashierGetFocuseEvent : PubSubEvent<object>
    {
    }
}
