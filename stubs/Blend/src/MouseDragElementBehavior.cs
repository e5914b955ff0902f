// Stand-in for Microsoft.Expression.Interactivity.Layout.MouseDragElementBehavior (Blend SDK):
// lets the user drag the element with the mouse; X and Y are its offset.
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Microsoft.Expression.Interactivity.Layout
{
    public class MouseDragElementBehavior : Behavior<FrameworkElement>
    {
        readonly TranslateTransform offset = new TranslateTransform();
        Point start;
        bool dragging;

        /// <summary>
        /// X and Y here are the translate offset; in Blend they are the position relative to the
        /// root element.
        /// </summary>
        public double X
        {
            get { return offset.X; }
            set { offset.X = value; }
        }

        public double Y
        {
            get { return offset.Y; }
            set { offset.Y = value; }
        }

        protected override void OnAttached()
        {
            AssociatedObject.RenderTransform = offset;
            AssociatedObject.MouseLeftButtonDown += Down;
            AssociatedObject.MouseMove += Move;
            AssociatedObject.MouseLeftButtonUp += Up;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseLeftButtonDown -= Down;
            AssociatedObject.MouseMove -= Move;
            AssociatedObject.MouseLeftButtonUp -= Up;
        }

        void Down(object sender, MouseButtonEventArgs e)
        {
            var parent = VisualTreeHelper.GetParent(AssociatedObject) as UIElement;
            start = e.GetPosition(parent) - new Vector(X, Y);
            dragging = AssociatedObject.CaptureMouse();
        }

        void Move(object sender, MouseEventArgs e)
        {
            if (!dragging) return;
            var p = e.GetPosition(VisualTreeHelper.GetParent(AssociatedObject) as UIElement);
            X = p.X - start.X;
            Y = p.Y - start.Y;
        }

        void Up(object sender, MouseButtonEventArgs e)
        {
            dragging = false;
            AssociatedObject.ReleaseMouseCapture();
        }
    }
}
