using J.Core.Events;
using J.Wpf.Services.Dialogs;

namespace K.Core.Events
{
    /// <summary>
    /// 支付输入对话框完成事件
    /// </summary>
    public class PayInputFinishEvent:PubSubEvent<DialogResult>
    {

    }
}
