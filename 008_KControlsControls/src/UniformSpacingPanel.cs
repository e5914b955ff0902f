using System;
using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 等间距面板：子项宽 ItemWidth，横向间隔 HorizontalSpacing，排满一行后换行
    /// </summary>
    public class UniformSpacingPanel : Panel
    {
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth", typeof(double),
            typeof(UniformSpacingPanel), new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public double HorizontalSpacing
        {
            get { return (double)GetValue(HorizontalSpacingProperty); }
            set { SetValue(HorizontalSpacingProperty, value); }
        }

        public static readonly DependencyProperty HorizontalSpacingProperty = DependencyProperty.Register("HorizontalSpacing", typeof(double),
            typeof(UniformSpacingPanel), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Shared by measure (place false) and arrange (place true), so both passes wrap rows the
        /// same way. The arrange pass reuses DesiredSize from the measure pass.
        /// </summary>
        Size Arrange(Size available, bool place)
        {
            double x = 0, y = 0, rowHeight = 0, width = 0;
            foreach (UIElement child in InternalChildren)
            {
                // With a NaN ItemWidth, each child takes its own desired width, bounded by the
                // available width.
                if (!place) child.Measure(new Size(double.IsNaN(ItemWidth) ? available.Width : ItemWidth, double.PositiveInfinity));
                double w = double.IsNaN(ItemWidth) ? child.DesiredSize.Width : ItemWidth;
                // Wraps only when x > 0, so an item wider than the row sits alone on its line
                // instead of leaving an empty row. Example: width 300, ItemWidth 100, spacing 10
                // gives x = 0, 110, 220. Since 220 + 100 > 300, each row holds two items.
                if (x > 0 && x + w > available.Width)
                {
                    x = 0;
                    y += rowHeight;
                    rowHeight = 0;
                }
                if (place) child.Arrange(new Rect(x, y, w, child.DesiredSize.Height));
                // Width counts each item's right edge, so trailing spacing is not included.
                width = Math.Max(width, x + w);
                rowHeight = Math.Max(rowHeight, child.DesiredSize.Height);
                x += w + HorizontalSpacing;
            }
            return new Size(width, y + rowHeight);
        }

        protected override Size MeasureOverride(Size availableSize) => Arrange(availableSize, false);

        protected override Size ArrangeOverride(Size finalSize)
        {
            Arrange(finalSize, true);
            // Reports the full final size, not the content size.
            return finalSize;
        }
    }

    /// <summary>
    /// 简单的堆叠面板
    /// </summary>
    public class SimpleStackPanel : StackPanel
    {
    }
}
