/*
 * Backs the profile editor panel and shares one NORRELIXProfileViewModel through SoldeNixStores.
 * Double-clicking a profile row loads that profile's details. Double-clicking a rule row, or
 * clicking the row indicator, toggles the selected rule's check flag and then refreshes the count.
 * The user/account handlers reset Properties and ask ReqHandler for a fixed default profile, with
 * OnProfileInfo receiving the reply.
 */
using DevExpress.Xpf.Grid;
using NorenPlugin;
using OmsProtos;
using System.Windows;
using System.Windows.Input;

namespace SoldeNix
{
    /// <summary>
    /// Interaction logic for NORRELIXProfileUserControl.xaml
    /// </summary>
    public partial class NORRELIXProfileUserControl : UFT_DocumentPanel
    {
        #region Variables
        NORRELIXProfileViewModel ViewProfile = null;
        #endregion
        #region Constructor
        public NORRELIXProfileUserControl()
        {
            InitializeComponent();
            if (SoldeNixStores._viewprofile == null)
                SoldeNixStores._viewprofile = new NORRELIXProfileViewModel();
            ViewProfile = SoldeNixStores._viewprofile;
            this.DataContext = ViewProfile;
            ViewProfile.SetTargetWin(this);
        }
        #endregion
        #region Events
        private void ProfileUserAccountChecked(object sender, RoutedEventArgs e)
        {
            // Acts only when IsUserProfile is true, and then requests just the profile named
            // BLU_USER. Properties is replaced with an empty BluProfileData before the request is
            // sent.
            if(ViewProfile.IsUserProfile)
            {
                BluProfileList request = new BluProfileList();
                request.ProfileNames.Add("BLU_USER");
                ViewProfile.Properties = new BluProfileData();
                ReqHandler.GetProfileInfo(ViewProfile.OnProfileInfo, request);
            }
        }

        private void ProfileUserAccountUnChecked(object sender, RoutedEventArgs e)
        {
            // Mirrors the checked handler: it acts only when IsUserProfile is false and then
            // requests the BLU_ACCT profile instead.
            if (!ViewProfile.IsUserProfile)
            {
                BluProfileList request = new BluProfileList();
                request.ProfileNames.Add("BLU_ACCT");
                ViewProfile.Properties = new BluProfileData();
                ReqHandler.GetProfileInfo(ViewProfile.OnProfileInfo, request);
            }
        }
        private void OnAllRulesDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if(ViewProfile.SelectedRule != null)
            {
                // Flips the selected rule's flag. UpdateCheckCount must follow so the view model's
                // count stays in step with the flags.
                ViewProfile.SelectedRule.bCheck = !ViewProfile.SelectedRule.bCheck;      
                ViewProfile.UpdateCheckCount();
            }
        }

        private void RulesGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TableView dtgrid = (TableView)(sender as UFT_DataGrid).View;
            TableViewHitInfo hitInfo = dtgrid.CalcHitInfo(e.OriginalSource as DependencyObject);
            // Only a hit on the row indicator, with no column or a column of visible index 0,
            // toggles the rule.
            // The grid selects the clicked row only after this preview, so that row is made the
            // selected rule here first. The event is never marked handled, so the grid still
            // processes every click, including selection.
            if (hitInfo.HitTest == TableViewHitTest.RowIndicator && (hitInfo.Column == null || hitInfo.Column.ActualVisibleIndex == 0))
            {
                ViewProfile.SelectedRule = (sender as UFT_DataGrid).GetRow(hitInfo.RowHandle) as GridViewRules;
                if (ViewProfile.SelectedRule != null)
                {
                    ViewProfile.SelectedRule.bCheck = !ViewProfile.SelectedRule.bCheck;
                    ViewProfile.UpdateCheckCount();
                }               
            }
        }

        /// <summary>
        /// The view model reads its own current profile selection, so this handler needs nothing
        /// from the event arguments.
        /// </summary>
        private void UFT_DgTableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            ViewProfile.GetSelectedProfileInfo();
        }

        #endregion


       

    }
}
