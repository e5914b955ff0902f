using System.Windows;

namespace K.Controls.Tools
{
    /// <summary>
    /// 带数据的路由事件参数：Info 携带事件的值
    /// </summary>
    public class FunctionEventArgs<T> : RoutedEventArgs
    {
        public FunctionEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        /// <summary>
        /// The constructor does not set this, so it stays default(T) until the raiser assigns it.
        /// </summary>
        public T Info { get; set; }
    }
}
