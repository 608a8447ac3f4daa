/*
 * Stand-in for the DevExpress editors (DevExpress.Xpf.Editors) that the plug-ins use, each built on
 * the nearest plain WPF control.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// An editable combo box that shows NullText while empty and raises SelectedIndexChanged.
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        public event RoutedEventHandler SelectedIndexChanged;

        public ComboBoxEdit()
        {
            IsEditable = true;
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
}
