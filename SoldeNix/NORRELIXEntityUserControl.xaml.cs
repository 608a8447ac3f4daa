/*
 * Hosts the entity-limits panel and binds it to the single NORRELIXEntityViewModel kept in
 * SoldeNixStores, so every instance of this panel shares one view model. It forwards user and
 * entity-type selection changes to that view model, which does the actual work.
 */
using DevExpress.Xpf.Editors;
using OmsProtos;
using System.Windows;
using System.Windows.Controls;

namespace SoldeNix
{
    /// <summary>
    /// Interaction logic for NORRELIXEntityUserControl.xaml
    /// </summary>
    public partial class NORRELIXEntityUserControl : NorenPlugin.UFT_DocumentPanel
    {
        #region variables
   
        NORRELIXEntityViewModel ViewEntity = null;
        #endregion

        #region Constructor
      
       
        public NORRELIXEntityUserControl()
        {
            InitializeComponent();
            if (SoldeNixStores._viewentity == null)
                SoldeNixStores._viewentity = new NORRELIXEntityViewModel();
            // The shared view model is told which window it now serves, so the most recently built
            // panel is the one it targets.
            ViewEntity = SoldeNixStores._viewentity;
            this.DataContext = ViewEntity;
            ViewEntity.SetTargetWin(this);
         
        }
        #endregion


        private void UserCombo_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (UserCombo.SelectedItem == null)
                return;
            // The selected item's string form is used as the user name for the limits lookup; a
            // cleared selection returns early and requests nothing.
            string username = UserCombo.SelectedItem.ToString();
            ViewEntity.GetLimitsDetails(username);
        }

        private void ComboEntityType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any change of entity type empties the view model's account list before new data is
            // chosen.
            ViewEntity.ClearAccountList();
        }
    }
}
