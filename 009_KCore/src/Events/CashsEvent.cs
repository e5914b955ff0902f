using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 刷新结算界面 
    /// </summary>
    public class CashsEvent:PubSubEvent
    {
    }
}
