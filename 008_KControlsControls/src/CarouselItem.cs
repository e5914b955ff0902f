using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 跑马灯子类容器
    /// </summary>
    public class CarouselItem : ContentControl
    {
    }
}
