/*
 * Stand-in for the terminal SDK (assembly NorenPlugin): the terminal's themed controls, each the
 * DevExpress or WPF control the plug-ins treat it as: docking, grids and property grid, windows
 * (WindowBase hides on close so it can be shown again, and closes on Escape), a button, the
 * numeric edit box with its lot and tick steps, and a converter inverting a bool.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PropertyGrid;

namespace NorenPlugin
{
    public class UFT_DockLayoutManager : DockLayoutManager
    {
    }

    public class UFT_DocumentGroup : DocumentGroup
    {
    }

    public class UFT_DocumentPanel : DocumentPanel
    {
    }

    public class UFT_PropGrid : PropertyGridControl
    {
    }

    public class UFT_TextBox : TextBox
    {
    }

    public class UFT_DataGrid : GridControl
    {
    }

    public class UFT_DgTableView : TableView
    {
    }

    /// <summary>
    /// A grid column of whole numbers.
    /// </summary>
    public class UFT_DgNColumn : GridColumn
    {
    }

    /// <summary>
    /// A grid column of decimal numbers.
    /// </summary>
    public class UFT_DgDColumn : GridColumn
    {
    }

    /// <summary>
    /// The terminal's button.
    /// </summary>
    public class UFT_Button : Button
    {
    }

    /// <summary>
    /// The terminal's dialog window.
    /// </summary>
    public class UFT_Window : Window
    {
    }

    /// <summary>
    /// A terminal window that is kept and shown again: closing it runs WindowClosing and hides it
    /// (while the application ends it closes), Escape closes it through HandleEsc, and
    /// IUFTActions.InvokeWindow hands it its arguments through OnInvokeWindow.
    /// </summary>
    public class WindowBase : Window
    {
        public WindowBase()
        {
            Closing += OnClosing;
            PreviewKeyDown += (s, e) => HandleEsc(s, e);
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            WindowClosing();
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Runs when the user closes the window, before it is hidden.
        /// </summary>
        public virtual void WindowClosing()
        {
        }

        /// <summary>
        /// Escape closes the window.
        /// </summary>
        public virtual void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.IsDown)
            {
                e.Handled = true;
                Close();
            }
        }

        /// <summary>
        /// Receives the arguments IUFTActions.InvokeWindow was called with, before it is shown.
        /// </summary>
        public virtual void OnInvokeWindow(object[] args)
        {
        }
    }

    /// <summary>
    /// The checks an edit box applies to a typed number.
    /// </summary>
    public enum NPMaskSettings
    {
        None,
        NumQtyNoneZero,
        NumPercentNoneZero
    }

    /// <summary>
    /// The terminal's numeric edit box: a quantity box steps by the scrip's lot and a price box by
    /// its tick with the Up and Down keys, and typed text must stay a number with the decimals and
    /// sign allowed.
    /// </summary>
    public class NPEditBox : TextEdit
    {
        public static readonly DependencyProperty MaskSettingsProperty =
            DependencyProperty.Register("MaskSettings", typeof(NPMaskSettings), typeof(NPEditBox), new PropertyMetadata(NPMaskSettings.None));
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register("Theme", typeof(string), typeof(NPEditBox));
        public static readonly DependencyProperty ShowSearchPanelModeProperty =
            DependencyProperty.Register("ShowSearchPanelMode", typeof(string), typeof(NPEditBox));

        private double dStep;
        private int iDecimals = -1;

        public NPMaskSettings MaskSettings { get => (NPMaskSettings)GetValue(MaskSettingsProperty); set => SetValue(MaskSettingsProperty, value); }
        public string Theme { get => (string)GetValue(ThemeProperty); set => SetValue(ThemeProperty, value); }
        public string ShowSearchPanelMode { get => (string)GetValue(ShowSearchPanelModeProperty); set => SetValue(ShowSearchPanelModeProperty, value); }

        /// <summary>
        /// Whether a minus sign may be typed.
        /// </summary>
        public bool AllowNegative { get; set; }

        /// <summary>
        /// The text as typed.
        /// </summary>
        public string EditText => Text;

        protected override bool AllowsNegative => AllowNegative;

        protected override bool AllowsDecimals => iDecimals != 0 && MaskSettings != NPMaskSettings.NumQtyNoneZero;

        protected override bool IsNumeric => base.IsNumeric || MaskSettings != NPMaskSettings.None || iDecimals >= 0;

        /// <summary>
        /// Makes this a quantity box for the scrip: whole numbers stepping by the lot size, or by 1
        /// where the exchange is traded in lots or there is no scrip.
        /// </summary>
        public void SetLotQty(ScripData scripData)
        {
            iDecimals = 0;
            dStep = scripData != null && scripData.LotSize > 0 && !ExchangePref.IsExchLoggedInLots(scripData.Exchange) ? scripData.LotSize : 1;
        }

        /// <summary>
        /// Makes this a price box for the scrip: its decimals, stepping by its tick size.
        /// </summary>
        public void SetTickSize(ScripData scripData)
        {
            iDecimals = scripData?.PreciPoints ?? 2;
            dStep = scripData != null && scripData.TickSize > 0 ? scripData.TickSize : Math.Pow(10, -iDecimals);
        }

        /// <summary>
        /// Up and Down add or take one step; the value stays at 0 or above unless negatives are
        /// allowed.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((e.Key == Key.Up || e.Key == Key.Down) && dStep > 0 && !IsReadOnly)
            {
                double dValue = GeneralConvertor.GetDoubleValue(Text) + (e.Key == Key.Up ? dStep : -dStep);
                if (dValue < 0 && !AllowNegative)
                    dValue = 0;
                Text = dValue.ToString("F" + Math.Max(0, iDecimals), CultureInfo.CurrentCulture);
                CaretIndex = Text.Length;
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }

    /// <summary>
    /// Inverts a bool both ways; usable as {np:NotBooleanConverter}.
    /// </summary>
    public class NotBooleanConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
