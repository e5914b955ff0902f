using System;
using System.Collections.Generic;
using System.Windows;

namespace K.WindowShell
{
    /// <summary>
    /// 主题：名称与资源字典（Themes\*.xaml，主题名与配置 Theme 一致）
    /// </summary>
    public class AppTheme
    {
        public string Name { get; set; }

        public ResourceDictionary Resources { get; set; }
    }

    public static class ThemeManager
    {
        private static List<AppTheme> appThemes;

        /// <summary>
        /// Built on first access; later reads return the same list and dictionaries. Setting Source
        /// loads the XAML, so a bad pack URI throws here.
        /// </summary>
        public static List<AppTheme> AppThemes
        {
            get
            {
                if (appThemes == null)
                {
                    appThemes = new List<AppTheme>
                    {
                        new AppTheme
                        {
                            // Must equal the Theme value stored in pos.ini.
                            Name = "WhiteTheme",
                            Resources = new ResourceDictionary { Source = new Uri("pack://application:,,,/K.WindowShell;component/Themes/WhiteTheme.xaml") }
                        }
                    };
                }
                return appThemes;
            }
        }
    }
}
