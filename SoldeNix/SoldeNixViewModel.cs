/*
 * Hosts the plugin's docking window. InitializePanels creates the entity and profile panels
 * and docks them into the window's document group. It then marks the plugin initialised and stores
 * the layout folder and file paths in SoldeNixStores. SetTargetWin must be called first: with no
 * window set, the null-conditional calls skip docking, while the store settings are still written.
 */
using DevExpress.Xpf.Docking;
using NorenPlugin;
using System.Collections.ObjectModel;

namespace SoldeNix
{
    public class SoldeNixViewModel : BaseViewModel
    {
        private SoldeNixUserControl targetWin;


        public NORRELIXEntityUserControl docEntity;
        public NORRELIXProfileUserControl docProfile;

        public bool IsLayoutsaved { get; set; }
        public ObservableCollection<DevExpress.Xpf.Docking.DocumentPanel> NORRELIXBookPanels { get; set; }

        public SoldeNixViewModel()
        {
            NORRELIXBookPanels = new ObservableCollection<DevExpress.Xpf.Docking.DocumentPanel>();
        }

        public void InitializePanels()
        {
            docEntity = new NORRELIXEntityUserControl();
            targetWin?.NORRELIXLayoutManager.DockController.Dock(docEntity, targetWin?.NORRELIXDocGrp, DevExpress.Xpf.Layout.Core.DockType.Fill);

            docProfile = new NORRELIXProfileUserControl();
            targetWin?.NORRELIXLayoutManager.DockController.Dock(docProfile, targetWin?.NORRELIXDocGrp, DevExpress.Xpf.Layout.Core.DockType.Right);

            SoldeNixStores.bInitializeSuccess = true;
            // The layout file sits in an "SoldeNix" folder under the application's AppData path.
            SoldeNixStores.directory = System.IO.Path.Combine(SoldeNixStores.uftactions.GetApplicationAppDataPath(), "SoldeNix");
            SoldeNixStores.path = System.IO.Path.Combine(SoldeNixStores.directory, SoldeNixConstants.UFT_FILE_PLUGIN_LAYOUTS);
        }

        public void SetTargetWin(SoldeNixUserControl win)
        {
            targetWin = win;
        }
    }
}
