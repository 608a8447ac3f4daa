/*
 * Stand-in for the terminal's actions (IUFTActions), the part the algo plug-in needs: toasts show
 * at the foot of the main window and go to the log with debug messages; settings are kept in
 * memory, starting from the data file's AlgoSettings; the logged-in user, online users, order
 * types, enabled exchanges, roles, sender comp ids, accounts, scrips and their market values
 * (attributes of each Scrip element) come from the data file; watches are taken and dropped with no
 * quotes pushed; windows are shown and views become tabs of the main window; what the algo entry
 * hands back for the terminal's baskets is logged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using NorenPlugin;
using OmsProtos;
using static NorenPlugin.ApiConstants;

namespace Host
{
    public partial class HostActions
    {
        private Dictionary<string, object> settings;

        /// <summary>
        /// The line at the foot of the host's main window where toasts show.
        /// </summary>
        public TextBlock ToastLine;

        /// <summary>
        /// Shows the toast in the main window's foot line, a warning (level 3 or more) in red, and
        /// logs it.
        /// </summary>
        public void ShowToastMessage(string msg, int level = 0, bool bAutoHide = true)
        {
            if (ToastLine != null)
            {
                ToastLine.Text = DateTime.Now.ToString("HH:mm:ss") + "  " + msg;
                ToastLine.Foreground = level >= 3 ? Brushes.Red : Brushes.Black;
            }
            AddLog(msg, "TOAST", level >= 3 ? LogMsgType.Warning : LogMsgType.Info);
        }

        public void NPlugShow_DebugMessage(Exception ex)
        {
            AddLog(ex?.ToString(), "DEBUG", LogMsgType.Error);
        }

        private Dictionary<string, object> Settings => settings ??= data.Items("AlgoSettings", "Setting")
            .ToDictionary(e => (string)e.Attribute("Name"), e => (object)(string)e.Attribute("Value"));

        /// <summary>
        /// A value saved as another type (the data file's text) is converted to T; one that does
        /// not convert gives the default.
        /// </summary>
        public T NPlug_GetSettings<T>(string key, T defValue)
        {
            if (!Settings.TryGetValue(key, out object value))
                return defValue;
            if (value is T typed)
                return typed;
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defValue;
            }
        }

        public void NPlug_SaveSettings<T>(string key, T value, T defValue)
        {
            if (EqualityComparer<T>.Default.Equals(value, defValue))
                Settings.Remove(key);
            else
                Settings[key] = value;
        }

        public string GetLoggedInUser()
        {
            return data.Setting("UserId");
        }

        public ObservableCollection<string> GetOnlineUsers()
        {
            return new ObservableCollection<string>(data.Items("AlgoUsers", "User").Where(e => (string)e.Attribute("Online") != "false").Select(e => (string)e.Attribute("Id")));
        }

        public List<string> GetOrderTypes()
        {
            return data.Items("AlgoOrderTypes", "OrderType").Select(e => (string)e.Attribute("Name")).ToList();
        }

        public List<string> GetEnabledExchange()
        {
            return data.Items("AlgoExchanges", "Exchange").Where(e => (string)e.Attribute("Enabled") != "false").Select(e => (string)e.Attribute("Name")).ToList();
        }

        public bool IsRoleEnabled(string role)
        {
            return data.Items("AlgoRoles", "Role").Any(e => (string)e.Attribute("Name") == role);
        }

        public bool IsSenderCompoIdIsValid(string senderCompId)
        {
            return data.Items("AlgoSenderCompIds", "SenderCompId").Any(e => (string)e.Attribute("Id") == senderCompId);
        }

        public AccountInfo GetAccountInfo(string acctId)
        {
            return data.Items("Accounts", "Account").Any(e => (string)e.Attribute("Id") == acctId) ? new AccountInfo { AcctId = acctId } : null;
        }

        /// <summary>
        /// The Scrip attribute named property: a number for NumberValue and Double, the text with
        /// the scrip's decimals for String; null for an unknown scrip or value.
        /// </summary>
        public object GetWatchProperty(string watchKey, string property, DataType type)
        {
            string[] parts = (watchKey ?? "").Split('|');
            HostScrips found = HostScrips.Of(data).FirstOrDefault(s => parts.Length == 2 && s.Scrip.Exchange == parts[0] && s.Scrip.Token == parts[1]);
            string text = (string)found?.Element.Attribute(property);
            if (text == null || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                return null;
            if (type == DataType.String)
                return value.ToString(GeneralConvertor.GetPriceFormat(found.Scrip), CultureInfo.CurrentCulture);
            return value;
        }

        public void AddWatchFromPlugin(object listener, string exch, string token, int owner, bool bPluginWatch)
        {
        }

        public void RemoveWatchFromPlugin(string exch, string token, int owner, bool bPluginWatch)
        {
        }

        public List<ScripData> GetScripInfoFrmUniqueKey(string uniqueKey)
        {
            return HostScrips.Of(data).Where(s => s.Scrip.UniqueKey == uniqueKey).Select(s => s.Scrip).ToList();
        }

        public ScripData GetScripInfoFrmTrdSym(string exch, string tradingSymbol)
        {
            return HostScrips.Of(data).FirstOrDefault(s => s.Scrip.Exchange == exch && s.Scrip.TradingSymbol == tradingSymbol)?.Scrip;
        }

        /// <summary>
        /// A WindowBase gets the arguments first; the window is then shown, or brought back to the
        /// front when it is already open.
        /// </summary>
        public void InvokeWindow(object view, bool bModal, params object[] args)
        {
            if (!(view is Window win))
                return;
            (win as WindowBase)?.OnInvokeWindow(args);
            if (bModal)
            {
                win.ShowDialog();
                return;
            }
            win.Show();
            if (win.WindowState == WindowState.Minimized)
                win.WindowState = WindowState.Normal;
            win.Activate();
        }

        /// <summary>
        /// A tab of the main window named name shows the panel; an existing tab of that name is
        /// reused. Without a tabbed main window the panel gets a window of its own.
        /// </summary>
        public void AddToDocumentGroup(object panel, string name)
        {
            if (Application.Current?.MainWindow?.Content is TabControl tabs)
            {
                TabItem tab = tabs.Items.OfType<TabItem>().FirstOrDefault(t => (t.Header as string) == name);
                if (tab == null)
                {
                    tab = new TabItem { Header = name };
                    tabs.Items.Add(tab);
                }
                if (tab.Content != panel)
                {
                    ((panel as FrameworkElement)?.Parent as TabItem)?.ClearValue(ContentControl.ContentProperty);
                    tab.Content = panel;
                }
                tabs.SelectedItem = tab;
                return;
            }
            new Window { Title = name, Content = panel, Width = 900, Height = 600 }.Show();
        }

        public void algoPlugin_SubmitCallBack(AlgoExecutor executor, object args)
        {
            AddLog("Algo executor " + executor?.AlgoName + " handed back for basket " + executor?.BasketOrderId, "ALGO", LogMsgType.Info);
        }

        public void algoPlugin_Accept_FIXWO(string basketId)
        {
            AddLog("FIX work order basket " + basketId + " accepted", "ALGO", LogMsgType.Info);
        }

        /// <summary>
        /// Applies the data file's exchanges traded in lots to the user's exchange preferences.
        /// </summary>
        public void ApplyExchangePrefs()
        {
            foreach (XElement e in data.Items("AlgoExchanges", "Exchange"))
                ExchangePref.SetExchLoggedInLots((string)e.Attribute("Name"), (string)e.Attribute("Lots") == "true");
        }
    }
}
