/*
 * Stand-in for the DevExpress editors (DevExpress.Xpf.Editors) that the plug-ins use, each built on
 * the nearest plain WPF control: text editors on TextBox (an edit value kept in step with the text,
 * a placeholder shown as the tool tip, numeric masks filtering typed characters), a time editor, a
 * calculator editor, a toggle switch, a hyperlink and the combo box.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// How an editor's Mask is read.
    /// </summary>
    public enum MaskType
    {
        None,
        Numeric,
        DateTime,
        RegEx
    }

    /// <summary>
    /// An editable combo box that shows NullText while empty and raises SelectedIndexChanged.
    /// Typed text is not completed from the items and selects none (no auto-complete).
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        public event RoutedEventHandler SelectedIndexChanged;

        public ComboBoxEdit()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            SelectionChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
        }

        public string NullText
        {
            get => p_NullText;
            set
            {
                p_NullText = value;
                ToolTip = value;
            }
        }
        private string p_NullText;

        public void ShowPopup()
        {
            IsDropDownOpen = true;
        }
    }

    /// <summary>
    /// A text editor: EditValue follows the text as typed and the text shows EditValue when it is
    /// set; NullText is shown as the tool tip; with a Numeric mask only a number can be typed.
    /// </summary>
    public class TextEdit : TextBox
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(TextEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((TextEdit)d).OnEditValueChanged()));
        public static readonly DependencyProperty NullTextProperty =
            DependencyProperty.Register("NullText", typeof(string), typeof(TextEdit), new PropertyMetadata(null, (d, e) => ((TextEdit)d).ToolTip = string.IsNullOrEmpty((string)e.NewValue) ? null : e.NewValue));
        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string), typeof(TextEdit));
        public static readonly DependencyProperty MaskTypeProperty =
            DependencyProperty.Register("MaskType", typeof(MaskType), typeof(TextEdit), new PropertyMetadata(MaskType.None));
        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty =
            DependencyProperty.Register("MaskUseAsDisplayFormat", typeof(bool), typeof(TextEdit));
        public static readonly DependencyProperty MaskSaveLiteralProperty =
            DependencyProperty.Register("MaskSaveLiteral", typeof(bool), typeof(TextEdit), new PropertyMetadata(true));
        public static readonly DependencyProperty MaskShowPlaceHoldersProperty =
            DependencyProperty.Register("MaskShowPlaceHolders", typeof(bool), typeof(TextEdit), new PropertyMetadata(true));
        public static readonly DependencyProperty DisplayFormatStringProperty =
            DependencyProperty.Register("DisplayFormatString", typeof(string), typeof(TextEdit));
        public static readonly DependencyProperty ShowBorderProperty =
            DependencyProperty.Register("ShowBorder", typeof(bool), typeof(TextEdit), new PropertyMetadata(true, (d, e) => ((TextEdit)d).SetUnlessLocal(BorderThicknessProperty, new Thickness((bool)e.NewValue ? 1 : 0))));
        public static readonly DependencyProperty EditBackgroundProperty =
            DependencyProperty.Register("EditBackground", typeof(Brush), typeof(TextEdit), new PropertyMetadata(null, (d, e) => ((TextEdit)d).SetUnlessLocal(BackgroundProperty, e.NewValue)));
        public static readonly DependencyProperty AllowMouseWheelProperty =
            DependencyProperty.Register("AllowMouseWheel", typeof(bool), typeof(TextEdit), new PropertyMetadata(true));
        public static readonly DependencyProperty ValidateOnTextInputProperty =
            DependencyProperty.Register("ValidateOnTextInput", typeof(bool), typeof(TextEdit), new PropertyMetadata(true));
        public static readonly DependencyProperty AutoCompleteProperty =
            DependencyProperty.Register("AutoComplete", typeof(bool), typeof(TextEdit));
        public static readonly DependencyProperty ReadOnlyStyleProperty =
            DependencyProperty.Register("ReadOnlyStyle", typeof(Style), typeof(TextEdit));
        public static readonly DependencyProperty IsFloatingCaptionProperty =
            DependencyProperty.Register("IsFloatingCaption", typeof(bool), typeof(TextEdit));
        public static readonly DependencyProperty IsFloatingModeProperty =
            DependencyProperty.Register("IsFloatingMode", typeof(bool), typeof(TextEdit));

        private bool bSyncing;

        /// <summary>
        /// Gives the property the value unless the element sets it itself.
        /// </summary>
        private void SetUnlessLocal(DependencyProperty property, object value)
        {
            if (ReadLocalValue(property) == DependencyProperty.UnsetValue)
                SetCurrentValue(property, value);
        }

        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public string NullText { get => (string)GetValue(NullTextProperty); set => SetValue(NullTextProperty, value); }
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        public MaskType MaskType { get => (MaskType)GetValue(MaskTypeProperty); set => SetValue(MaskTypeProperty, value); }
        public bool MaskUseAsDisplayFormat { get => (bool)GetValue(MaskUseAsDisplayFormatProperty); set => SetValue(MaskUseAsDisplayFormatProperty, value); }
        public bool MaskSaveLiteral { get => (bool)GetValue(MaskSaveLiteralProperty); set => SetValue(MaskSaveLiteralProperty, value); }
        public bool MaskShowPlaceHolders { get => (bool)GetValue(MaskShowPlaceHoldersProperty); set => SetValue(MaskShowPlaceHoldersProperty, value); }
        public string DisplayFormatString { get => (string)GetValue(DisplayFormatStringProperty); set => SetValue(DisplayFormatStringProperty, value); }
        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
        public Brush EditBackground { get => (Brush)GetValue(EditBackgroundProperty); set => SetValue(EditBackgroundProperty, value); }
        public bool AllowMouseWheel { get => (bool)GetValue(AllowMouseWheelProperty); set => SetValue(AllowMouseWheelProperty, value); }
        public bool ValidateOnTextInput { get => (bool)GetValue(ValidateOnTextInputProperty); set => SetValue(ValidateOnTextInputProperty, value); }
        public bool AutoComplete { get => (bool)GetValue(AutoCompleteProperty); set => SetValue(AutoCompleteProperty, value); }
        public Style ReadOnlyStyle { get => (Style)GetValue(ReadOnlyStyleProperty); set => SetValue(ReadOnlyStyleProperty, value); }
        public bool IsFloatingCaption { get => (bool)GetValue(IsFloatingCaptionProperty); set => SetValue(IsFloatingCaptionProperty, value); }
        public bool IsFloatingMode { get => (bool)GetValue(IsFloatingModeProperty); set => SetValue(IsFloatingModeProperty, value); }

        /// <summary>
        /// Whether a typed number may be negative.
        /// </summary>
        protected virtual bool AllowsNegative => true;

        /// <summary>
        /// Whether a typed number may have decimals.
        /// </summary>
        protected virtual bool AllowsDecimals => true;

        /// <summary>
        /// Whether only a number can be typed.
        /// </summary>
        protected virtual bool IsNumeric => MaskType == MaskType.Numeric;

        /// <summary>
        /// The edit value the typed text stands for.
        /// </summary>
        protected virtual object ParseEditValue(string text)
        {
            return text;
        }

        /// <summary>
        /// The text showing an edit value.
        /// </summary>
        protected virtual string FormatEditValue(object value)
        {
            if (value is IFormattable f && !string.IsNullOrEmpty(DisplayFormatString))
                return f.ToString(DisplayFormatString, CultureInfo.CurrentCulture);
            return value?.ToString() ?? string.Empty;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (bSyncing)
                return;
            bSyncing = true;
            EditValue = ParseEditValue(Text);
            bSyncing = false;
        }

        private void OnEditValueChanged()
        {
            if (bSyncing)
                return;
            bSyncing = true;
            Text = FormatEditValue(EditValue);
            bSyncing = false;
        }

        /// <summary>
        /// Refuses characters that would not leave a number, where the editor takes numbers.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (ValidateOnTextInput && IsNumeric)
            {
                string text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.Text);
                if (!IsNumberSoFar(text))
                    e.Handled = true;
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// True for text that is a number or the start of one: an optional leading minus, digits
        /// and at most one decimal separator.
        /// </summary>
        private bool IsNumberSoFar(string text)
        {
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (text.StartsWith("-"))
            {
                if (!AllowsNegative)
                    return false;
                text = text.Substring(1);
            }
            int iSep = text.IndexOf(sep, StringComparison.Ordinal);
            if (iSep >= 0)
            {
                if (!AllowsDecimals)
                    return false;
                text = text.Remove(iSep, sep.Length);
            }
            foreach (char c in text)
            {
                if (!char.IsDigit(c))
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// A numeric editor.
    /// </summary>
    public class CalcEdit : TextEdit
    {
        public CalcEdit()
        {
            MaskType = MaskType.Numeric;
        }
    }

    /// <summary>
    /// A date and time editor: EditValue is a DateTime shown with DisplayFormatString, or as a time
    /// of day ("HH:mm:ss") without one; text that reads as a time sets it, and empty text clears it.
    /// </summary>
    public class DateEdit : TextEdit
    {
        /// <summary>
        /// The value; DateTime.MinValue when the editor is empty.
        /// </summary>
        public DateTime DateTime
        {
            get => EditValue is DateTime dt ? dt : new DateTime();
            set => EditValue = value;
        }

        protected override object ParseEditValue(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime dt) ? dt : EditValue;
        }

        protected override string FormatEditValue(object value)
        {
            if (value is DateTime dt)
                return dt.ToString(string.IsNullOrEmpty(DisplayFormatString) ? "HH:mm:ss" : DisplayFormatString, CultureInfo.CurrentCulture);
            return value?.ToString() ?? string.Empty;
        }
    }

    /// <summary>
    /// An on/off switch.
    /// </summary>
    public class ToggleSwitch : CheckBox
    {
    }

    /// <summary>
    /// A clickable link: a button drawn as underlined text with a hand cursor.
    /// </summary>
    public class HyperlinkEdit : Button
    {
        public HyperlinkEdit()
        {
            Cursor = Cursors.Hand;
            Background = Brushes.Transparent;
            BorderThickness = new Thickness(0);
            Foreground = Brushes.RoyalBlue;
        }
    }
}
