using System;
using System.Windows;
using System.Windows.Controls;
namespace K.Controls.Controls
{
    public class TextBlockEx : TextBlock
    {
        public bool IsOcr
        {
            get { return (bool)GetValue(IsOcrProperty); }
            set { SetValue(IsOcrProperty, value); }
        }
        public static DependencyProperty IsOcrProperty =
          DependencyProperty.Register("IsOcr", typeof(bool), typeof(TextBlockEx), new FrameworkPropertyMetadata(false, OnIsOcrChnage));
        private static void OnIsOcrChnage(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (RefreshAction != null)
            {
                RefreshAction();
            }
        }


        /// <summary>
        /// Shared by every instance; changing IsOcr on any one runs the handlers of all loaded
        /// instances.
        /// </summary>
        public static Action RefreshAction;
        public TextBlockEx()
        {
            this.Loaded += (o, e) =>
               {
                   // A handler is added on each load; it only ever sets strikethrough and never
                   // clears it when IsOcr turns false.
                   RefreshAction += () =>
                     {
                         if (IsOcr)
                         {
                             this.TextDecorations = System.Windows.TextDecorations.Strikethrough;
                         }
                     };
               };
            this.Unloaded += (o, e) =>
                 {
                     if (RefreshAction!=null)
                     {
                         // Removes every subscriber, including those of instances still loaded.
                         foreach (var d in RefreshAction.GetInvocationList())
                         {
                             RefreshAction -= d as Action;
                         }
                     }
                 };
        }
    }
}
