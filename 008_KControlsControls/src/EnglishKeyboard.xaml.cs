/*
 * Drives an on-screen English keyboard built from KeyBorder keys, exposing its look and state
 * through dependency properties. A press on the case key flips IsUpper, then walks the visual tree
 * under the control to find every KeyBorder. It rewrites each single-letter key's caption and the
 * character code in its Tag, so the code a KeyBorder later sends follows the current case.
 * Changing IsShowSearch relabels the action key from TextDisPlay and can reveal the shortcut text.
 * TextDisPlay, IsOpenShortKey and TextShortKey are plain properties, so they must be set before
 * IsShowSearch changes to have any effect.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// EnglishKeyboard.xaml 的交互逻辑
    /// </summary>
    public partial class EnglishKeyboard : UserControl
    {
        /// <summary>
        /// Has no change callback, so setting it directly changes neither captions nor Tags; the
        /// case-key handler flips it before relabelling.
        /// </summary>
        public static DependencyProperty IsUpperProperty = DependencyProperty.Register("IsUpper", typeof(Boolean), typeof(EnglishKeyboard), new PropertyMetadata(false));
        public Boolean IsUpper
        {
            get { return (Boolean)GetValue(IsUpperProperty); }
            set { SetValue(IsUpperProperty, value); }
        }

        /// <summary>
        /// ShowSearch runs only when the value actually changes, so leaving it at its false default
        /// never relabels the action key.
        /// </summary>
        public static DependencyProperty IsShowSearchProperty = DependencyProperty.Register("IsShowSearch", typeof(Boolean), typeof(EnglishKeyboard), new PropertyMetadata(false, ShowSearch));
        public Boolean IsShowSearch
        {
            get { return (Boolean)GetValue(IsShowSearchProperty); }
            set { SetValue(IsShowSearchProperty, value); }
        } 
              
        public static DependencyProperty KeyFontSizeProperty = DependencyProperty.Register(
                                                                             "KeyFontSize", 
                                                                             typeof(double), 
                                                                             typeof(EnglishKeyboard), 
                                                                             new PropertyMetadata(4.0));

        /// <summary>
        /// The default is read from application resources once, when the type's static fields
        /// initialize, and is shared by every instance.
        /// </summary>
        public static DependencyProperty CtrlBackgroundProperty = DependencyProperty.Register(
                 "CtrlBackground",
                 typeof(Brush),
                 typeof(EnglishKeyboard),
                 new PropertyMetadata(Application.Current.Resources["KeyBoardBackground"]));

        public double KeyFontSize
        {
            get { return (double)GetValue(KeyFontSizeProperty); }
            set { SetValue(KeyFontSizeProperty, value); }
        }

        public Brush CtrlBackground
        {
            get { return (Brush)GetValue(CtrlBackgroundProperty); }
            set { SetValue(CtrlBackgroundProperty, value); }
        }

        public Boolean IsOpenShortKey {
            get;
            set;
        }
        public String TextDisPlay
        {
            get;
            set;
        }
        public String TextShortKey
        {
            get;
            set;
        }

        public EnglishKeyboard()
        {
            this.InitializeComponent();
            // Assigns a local value, which takes precedence over the metadata default; the as cast
            // yields null if the resource is absent or is not a Brush.
            this.CtrlBackground = Application.Current.Resources["KeyBoardBackground"] as Brush;
        }


        /// <summary>
        /// 添加按键事件;
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Flips the case first, so the branches below read the new state.
            this.IsUpper = !this.IsUpper;
            // Collects every KeyBorder at any depth under this control, including KeyBorders
            // nested inside other KeyBorders.
            List<KeyBorder> list = this.FindVisualChild<KeyBorder>(this);
            foreach (KeyBorder item in list)
            {
                if (item.DataContext!=null)
                {
                    if (item.DataContext.ToString()?.Length == 1)
                    {
                        // Only captions of exactly one ASCII letter change; digits, symbols and
                        // longer captions keep both their text and their Tag.
                        if (Regex.IsMatch(item.DataContext.ToString(), @"^[a-zA-Z]$"))
                        {
                            if (this.IsUpper)
                            {
                                item.DataContext = item.DataContext.ToString().ToUpper();
                                // Tag must hold a decimal character code. ASCII letters differ by
                                // 32 between cases, so 97 for 'a' becomes 65 for 'A'. A
                                // non-numeric Tag makes Convert.ToInt32 throw.
                                item.Tag = ((Convert.ToInt32(item.Tag.ToString()) - 32));
                                // The icon is set inside the loop, so it changes only when at
                                // least one letter key is found.
                                this.imgKeyUp.Source = Application.Current.Resources["KeyUpSolidIcon"] as ImageSource;

                            }
                            else
                            {
                                item.DataContext = item.DataContext.ToString().ToLower();
                                // Reverses the shift, so 65 becomes 97; caption and Tag flip
                                // together on every press and stay in step as long as they start
                                // in the same case.
                                item.Tag = ((Convert.ToInt32(item.Tag.ToString()) + 32));
                                this.imgKeyUp.Source = Application.Current.Resources["KeyUpHollowIcon"] as ImageSource;
                            }
                        }
                    }
                }
            }
        }

      
        /// <summary>
        /// True gives TextDisPlay or the search default, and false gives the confirm text; a
        /// non-blank TextDisPlay then overrides both. Example: true with a blank TextDisPlay shows
        /// the search default, while false with TextDisPlay "Go" still shows "Go".
        /// </summary>
        private static void ShowSearch(DependencyObject dependency, DependencyPropertyChangedEventArgs e)
        {
            EnglishKeyboard ctrl = dependency as EnglishKeyboard;
            if (ctrl == null)
            {
                return;
            }

            if ((Boolean)e.NewValue)
            {
                ctrl.tbdisplay.Text = String.IsNullOrWhiteSpace(ctrl.TextDisPlay) ? "搜索" : ctrl.TextDisPlay;
               
            }
            else
            {
                ctrl.tbdisplay.Text = "确定";
            }
            if (!String.IsNullOrWhiteSpace(ctrl.TextDisPlay))
            {
                ctrl.tbdisplay.Text = ctrl.TextDisPlay;
            }
            // The shortcut text is only made visible here, never hidden, and only when
            // IsOpenShortKey is already true.
            if (ctrl.IsOpenShortKey)
            {
                ctrl.tbshortkey.Visibility = Visibility.Visible;
                ctrl.tbshortkey.Text = ctrl.TextShortKey;
            }
        }

        /// <summary>
        /// Performs a depth-first walk below obj and tests every child. A match is added and its
        /// own subtree is still searched, so nested matches follow their ancestors in the list. Any
        /// exception during the walk makes the whole result null rather than a partial list.
        /// </summary>
        private List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            try
            {
                List<T> findList = new List<T>();
                int count = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject current = VisualTreeHelper.GetChild(obj, i);
                    if (current is T)
                    {
                        findList.Add(current as T);

                        List<T> descendants = this.FindVisualChild<T>(current);
                        if (descendants != null)
                        {
                            findList.AddRange(descendants);
                        }
                    }
                    else
                    {
                        List<T> descendants = this.FindVisualChild<T>(current);
                        if (descendants != null)
                        {
                            findList.AddRange(descendants);
                        }
                    }
                }
                return findList;
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
