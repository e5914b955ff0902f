/*
 * Static helpers that fit layout to the primary screen, measured against a 1920x1080 base. Apply
 * restarts a shared stopwatch around AutoSize, which sets an element's Width and Height from the
 * screen's aspect ratio; Calc turns the same ratio test into a scale factor, and Is1920x1080
 * reports whether the ratio is 16:9. The private helpers scale one element's transform, size,
 * margins or font by the current-to-base ratios kept in static fields, and CheckType limits that
 * to listed types carrying a Tag. FindVisualChild gathers every descendant of a given type.
 */
using K.Controls.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    public class AutoControl
    {
        private static double baseWidth = 1920;

        private static double baseHeight = 1080;

        /// <summary>
        /// Read once when the type is first used, so the private scaling helpers keep the old size
        /// after a resolution change, while AutoSize, Calc and Is1920x1080 read the screen again on
        /// each call.
        /// </summary>
        private static double currWidth = SystemParameters.PrimaryScreenWidth;

        private static double currHeight = SystemParameters.PrimaryScreenHeight;

        private static Stopwatch sw = new Stopwatch();

        /// <summary>
        /// Full type names compared by CheckType; matching is by exact type, so a subclass of
        /// Button or Grid does not match.
        /// </summary>
        private static List<string> list = new List<string>();

        static AutoControl()
        {
            list.Add(typeof(Grid).FullName);
            list.Add(typeof(Border).FullName);
            list.Add(typeof(StackPanel).FullName);
            list.Add(typeof(Button).FullName);
            list.Add(typeof(Image).FullName);
            list.Add(typeof(TextBlock).FullName);
            list.Add(typeof(TextBox).FullName);
            list.Add(typeof(VirtualKeyboard).FullName);
        }

        public bool Auto { get; set; } = true;

        /// <param name="obj"></param>
        public static void Apply(DependencyObject obj)
        {
            // Restart zeroes the stopwatch before starting it, so after Stop it holds only this
            // call's time.
            sw.Restart();
            AutoSize(obj);
            sw.Stop();
        }

        /// <returns></returns>
        public static double Calc()
        {
            // The factor is a reference width over the screen width: 1920x1080 gives 1920/1920 =
            // 1, 1024x768 (ratio 1.333) gives 1440/1024 = 1.40625, and 1280x1024 (ratio 1.25)
            // falls through to 1920/1280 = 1.5.
            double result = 1920;
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight;
            double ratio = screenWidth / screenHeight;
            if (ratio > 1.77 && ratio < 1.79)
            {
                result = 1920;
            }
            else if (ratio > 1.33 && ratio < 1.35)
            {
                result = 1440;
            }
            return result / screenWidth;
        }

        /// <param name="obj"></param>
        public static void AutoSize(DependencyObject obj)
        {
            // Objects that are not FrameworkElements are left alone; for the rest, Width and
            // Height are replaced outright, not scaled.
            if (obj is FrameworkElement fe)
            {
                double screenWidth = SystemParameters.PrimaryScreenWidth;
                double screenHeight = SystemParameters.PrimaryScreenHeight;
                double ratio = screenWidth / screenHeight;
                if (ratio > 1.77 && ratio < 1.79)
                {
                    fe.Width = 1920;
                    fe.Height = 1080;
                }
                else if (ratio > 1.33 && ratio < 1.35)
                {
                    fe.Width = 1440;
                    fe.Height = 1080;
                }
                else if (ratio == 1.6)
                {
                    fe.Width = 1920;
                    fe.Height = 1080;
                }
                else if (ratio == 1.5)
                {
                    fe.Width = 1920;
                    fe.Height = 1080;
                }
                else
                {
                    // Keeps the screen's aspect ratio at a height of 1080: 1280x1024 has ratio
                    // 1.25 and gets 1350x1080.
                    fe.Width = 1080 * ratio;
                    fe.Height = 1080;
                }
            }
        }

        /// <returns></returns>
        public static bool Is1920x1080()
        {
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight;
            double ratio = screenWidth / screenHeight;
            // Tests only the aspect ratio, so 1280x720 or 3840x2160 also return true.
            if (ratio > 1.77 && ratio < 1.79)
            {
                return true;
            }
            return false;
        }

        /// <param name="fe"></param>
        private static void autoScale(FrameworkElement fe)
        {
            // Scales around the element's centre and uses the width ratio on both axes to keep
            // proportions; a 1280-wide screen gives 1280/1920 = 0.667.
            fe.RenderTransformOrigin = new Point(0.5, 0.5);
            ScaleTransform scaleTransform = new ScaleTransform();
            scaleTransform.ScaleX = currWidth / baseWidth;
            scaleTransform.ScaleY = currWidth / baseWidth;
            fe.RenderTransform = scaleTransform;
        }

        private static void autoWidth(FrameworkElement fe)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so auto-sized elements, whose
            // Width is NaN, are skipped.
            if (!fe.Width.Equals(double.NaN))
            {
                fe.Width = fe.Width * (currWidth / baseWidth);
            }
        }

        private static void autoHeight(FrameworkElement fe)
        {
            if (!fe.Height.Equals(double.NaN))
            {
                fe.Height = fe.Height * (currHeight / baseHeight);
            }
        }

        private static void autoMargin(FrameworkElement fe)
        {
            Thickness margin = fe.Margin;
            // Thickness is a struct, so the copy is changed and then assigned back; sides of 5 or
            // less stay as they are, horizontal sides use the width ratio and vertical sides the
            // height ratio.
            if (margin.Left > 5.0)
            {
                margin.Left *= currWidth / baseWidth;
            }
            if (margin.Right > 5.0)
            {
                margin.Right *= currWidth / baseWidth;
            }
            if (margin.Top > 5.0)
            {
                margin.Top *= currHeight / baseHeight;
            }
            if (margin.Bottom > 5.0)
            {
                margin.Bottom *= currHeight / baseHeight;
            }
            fe.Margin = margin;
        }

        private static void autoFontSize(FrameworkElement fe)
        {
            if (fe is TextBlock textblock)
            {
                textblock.FontSize = textblock.FontSize * (currHeight / baseHeight);
            }
        }

        private static bool CheckType(FrameworkElement fe)
        {
            // An element qualifies only when its exact type is listed and its Tag is set, so Tag
            // acts as the opt-in.
            if (list.Contains(fe.GetType().FullName) && fe.Tag != null)
            {
                return true;
            }
            return false;
        }

        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Walks the tree depth-first, adding a match before its own descendants; the element
            // passed in is never included. Any exception makes the call return null, and a null
            // from a nested call adds nothing.
            try
            {
                List<T> list = new List<T>();
                int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < childrenCount; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child is T)
                    {
                        list.Add((T)child);
                        List<T> collection = FindVisualChild<T>(child);
                        if (collection != null)
                        {
                            list.AddRange(collection);
                        }
                    }
                    else
                    {
                        List<T> collection = FindVisualChild<T>(child);
                        if (collection != null)
                        {
                            list.AddRange(collection);
                        }
                    }
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
