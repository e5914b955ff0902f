using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// CheckComboBox子类实现
    /// </summary>
    public class CheckComboBoxItem : ListBoxItem
    {
    }
}
