using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 显示应收金额进位对话框事件
    /// </summary>
    public class ShowRoundUpEvent : PubSubEvent<object>
    {
        
    }
}
