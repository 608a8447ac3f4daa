/*
 * Stand-in for DevExpress core (DevExpress.Xpf.Core): the theme attached property the plug-ins'
 * styles set (themes are not drawn by the stand-in; the name is only kept), a drop-down button and
 * a background panel.
 */
using System.Windows;
using System.Windows.Controls;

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

    /// <summary>
    /// A button that would drop down a menu; the plug-ins give it none, so it is a plain button.
    /// </summary>
    public class DropDownButton : Button
    {
    }

    /// <summary>
    /// A panel painting the background behind its content.
    /// </summary>
    public class BackgroundPanel : ContentControl
    {
    }
}
