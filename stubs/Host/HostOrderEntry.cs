/*
 * The terminal's part of the algo order entry: it opens the entry for the basket orders of the
 * data file's Baskets (HostNorenApi.BasketLines), for the one picked through LoadSingleItem, or for
 * every line of its basket through LoadMLineItems, in the entry mode picked. The window is the one
 * the order-entry plug-in's GetPlugger returns; the lines are loaded once it has loaded, since the
 * plug-in builds the entry's input map then.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlgoPlugin;
using NorenPlugin;
using static NorenPlugin.ApiConstants;

namespace Host
{
    public static class HostOrderEntry
    {
        /// <summary>
        /// The modes the order entry is opened in for a basket order.
        /// </summary>
        private static readonly AlgoEntryMode[] entryModes =
        {
            AlgoEntryMode.CREATEALGO, AlgoEntryMode.PLACEALGO, AlgoEntryMode.MODIFY, AlgoEntryMode.DISPLAY, AlgoEntryMode.SUBMIT, AlgoEntryMode.SUBMIT_BKT
        };

        /// <summary>
        /// The order-entry plug-in's tab: its open button, a basket order and an entry mode to pick,
        /// and the two ways of opening the entry for them.
        /// </summary>
        public static UIElement Panel(IUFTPlugin plugin, HostNorenApi api, UIElement open)
        {
            var margin = new Thickness(8, 0, 8, 8);
            var lines = new ComboBox { ItemsSource = api.BasketLines(AlgoEntryMode.PLACEALGO).Select(Describe).ToList(), SelectedIndex = 0, Margin = margin };
            var modes = new ComboBox { ItemsSource = entryModes, SelectedItem = AlgoEntryMode.PLACEALGO, Margin = margin };
            var one = new Button { Content = "Open for one basket line", Margin = margin };
            var several = new Button { Content = "Open for several lines", Margin = margin };

            one.Click += (s, e) =>
            {
                AlgoEntryMode mode = (AlgoEntryMode)modes.SelectedItem;
                AlgoBasketOrderInfo line = api.BasketLines(mode)[lines.SelectedIndex];
                Open(plugin, api, vModel => vModel.LoadSingleItem(line, mode, line.bluType));
            };
            several.Click += (s, e) =>
            {
                var all = api.BasketLines((AlgoEntryMode)modes.SelectedItem);
                string strBasketId = all[lines.SelectedIndex].BasketId;
                Open(plugin, api, vModel => vModel.LoadMLineItems(all.Where(l => l.BasketId == strBasketId).ToList()));
            };
            return new StackPanel { Children = { open, lines, modes, one, several } };
        }

        /// <summary>
        /// "basket-line-subline BluType symbol side quantity", as the pick list shows an order.
        /// </summary>
        private static string Describe(AlgoBasketOrderInfo line)
        {
            return $"{line.BasketId}-{line.LineId}-{line.SubLineId}  {line.bluType}  {line.scripInfo?.TradingSymbol} ({line.Exchange})  {line.TransType} {line.TotQty}";
        }

        /// <summary>
        /// Shows the order entry and loads it, at once when it has loaded before, else when it does.
        /// </summary>
        private static void Open(IUFTPlugin plugin, HostNorenApi api, Action<AlgoOrdEntryVModel> load)
        {
            if (!(Program.Plug(plugin, api) is AlgoOrdEntry window))
                return;
            if (window.IsLoaded)
                load(window.vModel);
            else
            {
                RoutedEventHandler onLoaded = null;
                onLoaded = (s, e) =>
                {
                    window.Loaded -= onLoaded;
                    load(window.vModel);
                };
                window.Loaded += onLoaded;
            }
            window.Show();
            window.Activate();
        }
    }
}
