using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 虚拟键盘：AutoControl 按类型名将其排除在自动缩放之外
    /// </summary>
    public class VirtualKeyboard : UserControl
    {
    }
}
