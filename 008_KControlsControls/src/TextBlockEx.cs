/*
 * A TextBlock that strikes its text through while IsOcr is true. Every loaded instance adds a
 * handler to the static RefreshAction, so changing IsOcr on any one instance reruns the handler on
 * all loaded instances, and each applies its own IsOcr. Instances join on Loaded and leave on
 * Unloaded.
 */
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
        /// <summary>
        /// Ignores sender and invokes the shared delegate. An instance that is not yet loaded is
        /// not subscribed, and its Loaded handler applies the value later.
        /// </summary>
        private static void OnIsOcrChnage(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (RefreshAction != null)
            {
                RefreshAction();
            }
        }


        /// <summary>
        /// Assigning this field with = replaces the whole invocation list and so unsubscribes every
        /// instance.
        /// </summary>
        public static Action RefreshAction;
        public TextBlockEx()
        {
            // This instance's one handler sets strikethrough to match IsOcr and clears only the
            // strikethrough it set, so other decorations stay.
            Action refresh = () =>
                     {
                         if (IsOcr)
                         {
                             this.TextDecorations = System.Windows.TextDecorations.Strikethrough;
                         }
                         else if (this.TextDecorations == System.Windows.TextDecorations.Strikethrough)
                         {
                             this.TextDecorations = null;
                         }
                     };
            this.Loaded += (o, e) =>
               {
                   // Each load puts the handler on the shared RefreshAction once.
                   RefreshAction -= refresh;
                   RefreshAction += refresh;
                   refresh();
               };
            this.Unloaded += (o, e) =>
                 {
                     if (RefreshAction!=null)
                     {
                         // Removes only this instance's subscriber.
                         RefreshAction -= refresh;
                     }
                 };
        }
    }
}
