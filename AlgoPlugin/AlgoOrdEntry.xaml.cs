/*
 * Creates one AlgoOrdEntryVModel, makes it the data context, publishes it through AlgoPluginStore,
 * and then passes user actions from the XAML controls to it. The execution-type and venue combos
 * call the view model only when the drop-down is open or the combo has keyboard focus. Up and Down
 * keys on the direction buttons set flags on vModel.algoInfo. Escape closes the preference popup
 * first, and closing the window resets the entry state.
 */
namespace AlgoPlugin
{
    using DevExpress.Xpf.Grid;
    using NorenPlugin;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for AlgoOrdEntry.xaml
    /// </summary>
    public partial class AlgoOrdEntry : WindowBase
    {
        public AlgoOrdEntryVModel vModel;

        public AlgoOrdEntry()
        {
            this.InitializeComponent();
            this.vModel = new AlgoOrdEntryVModel();
            // DataContext is set after InitializeComponent, so every XAML binding resolves against
            // this view model.
            this.DataContext = this.vModel;

            // A window created later overwrites this global reference with its own view model.
            AlgoPluginStore.algoOrdEntryVm = this.vModel;
        }

        public override void WindowClosing()
        {
            // The entry state is reset before the base closing logic runs; with no view model, the
            // null-conditional skips the reset.
            this.vModel?.ResetAlgoOrderEntry();
            base.WindowClosing();
        }

        /// <summary>
        /// A left click opens the options button's context menu. Marking the event handled keeps
        /// the click from going any further.
        /// </summary>
        private void AlgoOptions_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                TextBlock txtBlock = sender as TextBlock;
                ContextMenu toggleMenu = this.algoOptions.ContextMenu;
                toggleMenu.PlacementTarget = txtBlock;
                toggleMenu.IsOpen = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// LMT and MKT turn negative prices off and DS turns them on. Any other price type leaves
        /// the current setting unchanged.
        /// </summary>
        private void ComboPriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vModel == null)
            {
                return;
            }

            if (this.comboPriceType.SelectedItem == null)
            {
                return;
            }

            string strPriceType = this.comboPriceType.SelectedItem.ToString();

            switch (strPriceType)
            {
                case "LMT":
                case "MKT":
                    {
                        vModel.AllowNegPrice(false);
                        break;
                    }
                case "DS":
                    {
                        vModel.AllowNegPrice(true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Only a user's choice reaches OnAlgoModeChange. An open drop-down or keyboard focus marks
        /// a click or keyboard selection, and a selection set from code fails that test and is
        /// ignored.
        /// </summary>
        private void ComboExeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.comboExeType.SelectedItem == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(this.comboExeType.SelectedItem.ToString()))
            {
                return;
            }

            // Check if the change has been happened via manual selection by user via click/keyboard
            if (this.comboExeType.IsDropDownOpen || this.comboExeType.IsKeyboardFocused)
            {
                this.comboExeType.IsDropDownOpen = false;
                this.vModel.OnAlgoModeChange(this.comboExeType.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Only a user picking MULTI calls the view model. Other venues, and MULTI set from code,
        /// return without any action.
        /// </summary>
        private void comboExeVenue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.comboExeVenue.SelectedItem == null)
            {
                return;
            }

            if (this.comboExeVenue.SelectedItem.ToString() != "MULTI")
            {
                return;
            }

            // Check if the change has been happened via manual selection by user via click/keyboard
            if (this.comboExeVenue.IsDropDownOpen || this.comboExeVenue.IsKeyboardFocused)
            {
                this.comboExeVenue.IsDropDownOpen = false;
                this.vModel.OnExeVenueMultiSelected();
            }
        }

        /// <summary>
        /// Escape with the preference popup open closes just the popup and moves focus to the
        /// algorithm name combo. All other keys go to the base implementation.
        /// </summary>
        public override void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.IsDown && this.popupPref.IsOpen)
            {
                e.Handled = true;
                this.popupPref.IsOpen = false;
                this.comboAlgoNames.Focus();

                return;
            }

            base.HandleEsc(sender, e);
        }

        /// <summary>
        /// The four direction buttons share this handler, and CommandParameter P1, P2, M1 or M2
        /// picks the algoInfo flag to set. Up sets the flag to true and Down sets it to false, so
        /// Down on M2 sets ModifyUpDown2 to false.
        /// </summary>
        private void DirectionBtnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            if (e.IsDown)
            {
                if (e.Key == Key.Up || e.Key == Key.Down)
                {
                    bool bIsUp = (e.Key == Key.Up);

                    Button dirButton = sender as Button;
                    if (dirButton != null)
                    {
                        if (dirButton.CommandParameter.ToString() == "P1")
                        {
                            this.vModel.algoInfo.PriceUpDown = bIsUp;
                        }
                        else if (dirButton.CommandParameter.ToString() == "P2")
                        {
                            this.vModel.algoInfo.PriceUpDown2 = bIsUp;
                        }
                        else if (dirButton.CommandParameter.ToString() == "M1")
                        {
                            this.vModel.algoInfo.ModifyUpDown = bIsUp;
                        }
                        else if (dirButton.CommandParameter.ToString() == "M2")
                        {
                            this.vModel.algoInfo.ModifyUpDown2 = bIsUp;
                        }

                        // Up and Down are marked handled even when no parameter matches, so they
                        // never reach the button's normal key handling.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Any row double-click refreshes the read-only algo parameters; the event arguments are
        /// not used.
        /// </summary>
        private void MlineTblView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            this.vModel.RefreshAlgoReadOnlyParamOnDblClick();
        }

        /// <summary>
        /// Uses the same arrow-key pattern for the single index flag: Up sets IndexUpDown to true
        /// and Down sets it to false.
        /// </summary>
        private void btnIndxDir_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            if (e.IsDown)
            {
                if (e.Key == Key.Up || e.Key == Key.Down)
                {
                    this.vModel.algoInfo.IndexUpDown = (e.Key == Key.Up);

                    e.Handled = true;
                }
            }
        }
    }
}
