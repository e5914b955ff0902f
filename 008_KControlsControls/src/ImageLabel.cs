/*
 * Extends Label with an icon, a side for that icon and a separate text string, each a dependency
 * property so styles and bindings can target them. Nothing here draws these values, so their
 * layout comes from whatever template is applied.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace K.Controls.Controls
{
    public class ImageLabel : Label
    {
        /// <summary>
        /// Defaults to null, so no image is set until one is assigned.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon",
                                        typeof(ImageSource),
                                        typeof(ImageLabel),
                                        new PropertyMetadata(null));

        /// <summary>
        /// 图标
        /// </summary>
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Defaults to IconDirection.Left.
        /// </summary>
        public static readonly DependencyProperty IconDirectionProperty =
            DependencyProperty.Register("IconDirection",
                                        typeof(IconDirection),
                                        typeof(ImageLabel),
                                        new PropertyMetadata(Controls.IconDirection.Left));

        /// <summary>
        /// 图标的方向
        /// </summary>
        public IconDirection IconDirection
        {
            get { return (IconDirection)GetValue(IconDirectionProperty); }
            set { SetValue(IconDirectionProperty, value); }
        }

        /// <summary>
        /// This is separate from Label.Content and defaults to an empty string, so a binding reads
        /// null only after null is assigned.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text",
                                        typeof(String),
                                        typeof(ImageLabel),
                                        new PropertyMetadata(String.Empty));

        /// <summary>
        /// 文本
        /// </summary>
        public String Text
        {
            get { return (String)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
