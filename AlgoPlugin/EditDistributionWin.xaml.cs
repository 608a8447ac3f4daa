/*
 * The distribution editor window, opened from the algo editor through the host and kept in
 * AlgoPluginStore for reuse. It holds one EditDistributionVModel as vModel and asks for the scrip
 * groups each time it is shown; closing it, as any WindowBase, only hides it.
 */
using System.Windows;
using AlgoPlugin.Store;
using NorenPlugin;

namespace AlgoPlugin
{
    /// <summary>
    /// Interaction logic for EditDistributionWin.xaml
    /// </summary>
    public partial class EditDistributionWin : WindowBase
    {
        /// <summary>
        /// ResponseHandler.OnGetScripGrps fills vModel.srcScripGrps.
        /// </summary>
        public EditDistributionVModel vModel;

        public EditDistributionWin()
        {
            InitializeComponent();
            this.DataContext = vModel = new EditDistributionVModel();
            this.IsVisibleChanged += OnVisibleChanged;
        }

        /// <summary>
        /// Fetches the scrip groups whenever the window appears, so the list is current.
        /// </summary>
        private void OnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
                AlgoRequestHndler.GetScripGrps();
        }
    }
}
