using J.Core.Events;
using K.Core.Definition;

namespace K.Core.Events
{
    /// <summary>
    /// Datagrid向下跳转
    /// </summary>
    public class DataGridJumpRowEvent : PubSubEvent<string>
    {
    }
}
