/*
 * Stand-in for DevExpress core (DevExpress.Xpf.Core): the theme attached property the plug-ins'
 * styles set. Themes are not drawn by the stand-in; the name is only kept.
 */
using System.Windows;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Holds the theme name set on an element.
    /// </summary>
    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty =
            DependencyProperty.RegisterAttached("ThemeName", typeof(string), typeof(ThemeManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetThemeName(DependencyObject d) => (string)d.GetValue(ThemeNameProperty);

        public static void SetThemeName(DependencyObject d, string value) => d.SetValue(ThemeNameProperty, value);
    }
}
