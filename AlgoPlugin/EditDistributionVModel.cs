/*
 * View model of the distribution editor. It lists the scrip groups the server offers (filled by
 * ResponseHandler.OnGetScripGrps) and the existing distribution names (the store's shared list),
 * and sends a create request for a new distribution built on the chosen scrip group. The reply
 * goes to ResponseHandler.OnCreateDistribution, which refreshes the distribution names.
 */
using System.Collections.ObjectModel;
using AlgoPlugin.Store;
using NorenPlugin;

namespace AlgoPlugin
{
    public class EditDistributionVModel : AlgoBaseVM
    {
        private ObservableCollection<string> p_srcScripGrps;
        private string p_selectedScripGrp;
        private string p_distribName;
        private RelayCommand p_cmdCreateDistrib;
        private RelayCommand p_cmdRefreshGrps;

        public EditDistributionVModel()
        {
            srcScripGrps = new ObservableCollection<string>();
            cmdCreateDistrib = new RelayCommand(CreateDistribution);
            cmdRefreshGrps = new RelayCommand(() => AlgoRequestHndler.GetScripGrps());
        }

        /// <summary>
        /// Scrip groups a distribution can be built on; replaced by each scrip-group reply.
        /// </summary>
        public ObservableCollection<string> srcScripGrps
        {
            get => p_srcScripGrps;
            set
            {
                if (Equals(p_srcScripGrps, value)) return;
                p_srcScripGrps = value;
                OnPropertyChanged("srcScripGrps");
            }
        }

        /// <summary>
        /// The distributions that already exist, as the store holds them.
        /// </summary>
        public ObservableCollection<string> algoDistribNames => AlgoPluginStore.algoDistribNames;

        public string selectedScripGrp
        {
            get => p_selectedScripGrp;
            set
            {
                if (string.Equals(p_selectedScripGrp, value)) return;
                p_selectedScripGrp = value;
                OnPropertyChanged("selectedScripGrp");
            }
        }

        /// <summary>
        /// Name of the distribution to create.
        /// </summary>
        public string distribName
        {
            get => p_distribName;
            set
            {
                if (string.Equals(p_distribName, value)) return;
                p_distribName = value;
                OnPropertyChanged("distribName");
            }
        }

        public RelayCommand cmdCreateDistrib
        {
            get => p_cmdCreateDistrib;
            set
            {
                if (Equals(p_cmdCreateDistrib, value)) return;
                p_cmdCreateDistrib = value;
                OnPropertyChanged("cmdCreateDistrib");
            }
        }

        public RelayCommand cmdRefreshGrps
        {
            get => p_cmdRefreshGrps;
            set
            {
                if (Equals(p_cmdRefreshGrps, value)) return;
                p_cmdRefreshGrps = value;
                OnPropertyChanged("cmdRefreshGrps");
            }
        }

        /// <summary>
        /// Needs a name and a scrip group; sends the create request and reports it with a toast.
        /// </summary>
        private void CreateDistribution()
        {
            if (string.IsNullOrWhiteSpace(distribName))
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please enter Distribution Name", ApiConstants.IconType.Error);
                return;
            }
            if (string.IsNullOrEmpty(selectedScripGrp))
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please select Scrip Group", ApiConstants.IconType.Error);
                return;
            }
            string strName = distribName.Trim();
            AlgoRequestHndler.CreateDistribution(strName, selectedScripGrp);
            AlgoPluginStore.uftactions.ShowToastMessage("Request sent to create Distribution : " + strName);
        }
    }
}
