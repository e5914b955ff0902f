using J.Wpf.Services.Dialogs;
using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 会员充值支付输入对话框
    /// </summary>
    public class RechargePayInputFinishEvent : PubSubEvent<DialogResult>
    {
    }
}
