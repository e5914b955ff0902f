using System.Drawing;
using System.Drawing.Printing;

namespace veltaren
{
    /// <summary>
    /// 表格打印中嵌入的图片
    /// </summary>
    public class Km_DGVPrinter
    {
        public class ImbeddedImage
        {
            public Image theImage;
            /// <summary>相对页边距左上角的位置</summary>
            public Point Offset;

            /// <summary>
            /// pagewidth and pageheight are ignored; the corner is always the margins' top-left
            /// shifted by Offset.
            /// </summary>
            public Point upperleft(int pagewidth, int pageheight, Margins margins)
            {
                return new Point(margins.Left + Offset.X, margins.Top + Offset.Y);
            }
        }
    }
}
