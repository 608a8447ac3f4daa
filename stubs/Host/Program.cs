/*
 * Stand-in for the trading terminal that loads the plug-ins: a small WPF program. It finds every
 * IUFTPlugin exported by the assemblies beside it through MEF, hands each the host APIs, calls
 * GetPlugger and shows what comes back: a window is opened, any other view goes into a tab. The
 * order entry's tab also opens it for basket lines, as the terminal does (HostOrderEntry). Toasts
 * show in a line at the foot of the main window.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NorenPlugin;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
            var tabs = new TabControl();
            var toast = new TextBlock { Margin = new Thickness(8, 4, 8, 4) };
            DockPanel.SetDock(toast, Dock.Bottom);
            var main = new Window { Title = "Host (terminal stand-in)", Width = 1200, Height = 800, Content = new DockPanel { Children = { toast, tabs } } };
            app.MainWindow = main;
            main.Show();
            var api = new HostNorenApi(HostData.Load());
            api.Actions.ToastLine = toast;
            foreach (IUFTPlugin plugin in LoadPlugins())
            {
                AddPlugin(tabs, plugin, api);
            }
            app.Run(main);
        }

        /// <summary>
        /// Every IUFTPlugin export of the assemblies in the host's folder.
        /// </summary>
        public static IUFTPlugin[] LoadPlugins()
        {
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "*.dll");
            var container = new CompositionContainer(catalog);
            return container.GetExportedValues<IUFTPlugin>().ToArray();
        }

        /// <summary>
        /// A tab with a button that opens the plug-in: its window is shown, or its view fills the
        /// tab. The order entry's tab can also open it for basket lines.
        /// </summary>
        private static void AddPlugin(TabControl tabs, IUFTPlugin plugin, HostNorenApi api)
        {
            var tab = new TabItem { Header = plugin.PluggerCaption };
            var open = new Button { Content = "Open " + plugin.PluggerName, Margin = new Thickness(8) };
            open.Click += (s, e) =>
            {
                object view = Plug(plugin, api);
                if (view is Window w)
                {
                    w.Show();
                    w.Activate();
                }
                else if (view != null)
                {
                    tab.Content = view;
                }
            };
            tab.Content = plugin is AlgoPlugin.AlgoPluginApp ? HostOrderEntry.Panel(plugin, api, open) : open;
            tabs.Items.Add(tab);
        }

        /// <summary>
        /// Sets the plug-in's APIs, then returns what its GetPlugger gives.
        /// </summary>
        public static object Plug(IUFTPlugin plugin, HostNorenApi api)
        {
            plugin.uftActions = api.Actions;
            plugin.GetNorenApi = api;
            plugin.GetRequestApi = api.ReqApi;
            plugin.GetOrderApi = api.OrderApi;
            plugin.uftDb = api.Db;
            return plugin.GetPlugger();
        }
    }
}
