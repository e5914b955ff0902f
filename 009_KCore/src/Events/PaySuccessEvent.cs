using J.Core.Events;
using J.Wpf.Services.Dialogs;

namespace K.Core.Events
{
    /// <summary>
    /// 支付成功事件
    /// </summary>
    public class PaySuccessEvent : PubSubEvent<DialogResult>
    {
    }
}
