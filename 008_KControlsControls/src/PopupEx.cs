using System.Windows.Controls.Primitives;

namespace K.Controls.Controls
{
    /// <summary>
    /// 弹出层（对话框中的软键盘等）
    /// </summary>
    public class PopupEx : Popup
    {
    }
}
