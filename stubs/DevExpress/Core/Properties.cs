/*
 * Stand-in for DevExpress WPF v20.2 (assembly DevExpress.Xpf.Core.v20.2), which is not served by
 * any package registry. Only the types and members the plug-ins use are here, each built on the
 * nearest plain WPF type. These lines map the DevExpress XAML namespaces to the stand-in's.
 */
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
// Styles name ThemeManager.ThemeName without a prefix, so the core namespace is also reachable
// from the WPF presentation namespace.
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
