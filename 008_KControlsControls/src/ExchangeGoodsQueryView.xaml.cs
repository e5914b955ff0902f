/*
 * Backs a query input view that holds a title, the entered text, a mask text and an error message,
 * all as bindable dependency properties. Setting a non-empty TxtErr switches the text box named
 * txt to the application's error style. The view also carries OkAction and CloseAction callbacks
 * for its owner to assign.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.Controls.Controls
{
    /// <summary>
    /// ExchangeGoodsQueryView.xaml 的交互逻辑
    /// </summary>
    public partial class ExchangeGoodsQueryView : UserControl
    {
        public ExchangeGoodsQueryView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so Title starts null and no change callback runs; Txt and
        /// MaskTxt are registered the same way.
        /// </summary>
        public static DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(String), typeof(ExchangeGoodsQueryView));
        public String Title
        {
            get { return (String)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static DependencyProperty TxtProperty = DependencyProperty.Register("Txt", typeof(String), typeof(ExchangeGoodsQueryView));
        public String Txt
        {
            get { return (String)GetValue(TxtProperty); }
            set { SetValue(TxtProperty, value); }
        }

        /// <summary>
        /// TxtErrChange fires only when the value changes, so assigning the same error twice does
        /// not reapply the style.
        /// </summary>
        public static DependencyProperty TxtErrProperty = DependencyProperty.Register("TxtErr", typeof(String), typeof(ExchangeGoodsQueryView), new PropertyMetadata(TxtErrChange));
        public String TxtErr
        {
            get { return (String)GetValue(TxtErrProperty); }
            set { SetValue(TxtErrProperty, value); }
        }

        

        /// <summary>
        /// The error style is applied only when the new value is non-empty and the instance is a
        /// ExchangeGoodsQueryView. An empty value leaves the current style in place.
        /// </summary>
        public static void TxtErrChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
           
            if (!String.IsNullOrEmpty(e.NewValue as String))
            {
                
                    ExchangeGoodsQueryView ctrl = d as ExchangeGoodsQueryView;
                    if (ctrl != null)
                    {
                        // The as cast gives null if the resource key is absent or is not a Style;
                        // a null Style makes the text box fall back to its default style.
                        ctrl.txt.Style = Application.Current.Resources["TextBoxBaseStyle_Error"] as Style;
                    }
            }
        }
        public static DependencyProperty MaskTxtProperty = DependencyProperty.Register("MaskTxt", typeof(String), typeof(ExchangeGoodsQueryView));
        public String MaskTxt
        {
            get { return (String)GetValue(MaskTxtProperty); }
            set { SetValue(MaskTxtProperty, value); }
        }

        /// <summary>
        /// These are public fields rather than events, so each assignment replaces any earlier
        /// callback.
        /// </summary>
        public Action OkAction;
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
    
        }

        public Action CloseAction;
        
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
           
        }


    }
}
