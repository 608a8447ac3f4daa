/*
 * The three plug-ins the host finds through MEF as IUFTPlugin exports: the algo order entry
 * ("AlgoPlugin"), the algo editor ("AlgoEditor") and the basket upload ("AlgoBasket Upload"). The
 * host sets the API properties and calls GetPlugger, which copies them into AlgoPluginStore. The
 * first call, whichever plug-in makes it, creates the order entry and the editor, since each part
 * reaches the others through the store (closing the order entry only hides it, so they are kept),
 * and starts the loading: the pushed default values, the algo list (whose reply asks for the
 * default values), the distribution names, the config, the index list and the external .algo
 * files. GetPlugger then returns the plug-in's own view; the upload window, closed for real, is
 * made again.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media.Imaging;
using AlgoPlugin.Store;
using NorenPlugin;

namespace AlgoPlugin
{
    /// <summary>
    /// What the three plug-ins share: the host's properties and the start-up.
    /// </summary>
    public abstract class AlgoPluginBase : IUFTPlugin
    {
        protected AlgoPluginBase(string strName, string strRole)
        {
            PluggerName = strName;
            PluggerRoleKey = strRole;
        }

        #region IUFTPlugin Members
        public PluginParameters args { get; set; }
        public string PluggerName { get; set; }
        public string PluggerRoleKey { get; set; }
        public int NPlugSchema { get; set; } = AlgoConstant.PLUGIN_SCHEMA;
        public string PluginVersion { get; set; } = AlgoConstant.PLUGIN_VERSION;
        public string PluggerCaption => PluggerName ?? string.Empty;
        public IUFTActions uftActions { get; set; }
        public bool LoadonLogin { get; set; }
        public IOrderApi GetOrderApi { get; set; }
        public INorenApi GetNorenApi { get; set; }
        public IReqApi GetRequestApi { get; set; }
        public bool HideInRibbon { get; set; }
        public string MenuName { get; set; } = "Algo";
        public string GroupName { get; set; } = "";
        public IUFTDb uftDb { get; set; }
        public string Shortcut { get; set; }
        public string ShrtctTrgtClass { get; set; }
        public string PluginBuildNum { get; set; } = AlgoConstant.PLUGIN_BUILDNUM;

        /// <summary>
        /// The plug-in's icon, read from the assembly's resources on each call.
        /// </summary>
        public BitmapImage PluginBitmap => new BitmapImage(new Uri("pack://application:,,,/AlgoPlugin;component/Resources/APlugin.png"));

        /// <summary>
        /// The host must set its API properties before calling this; they are copied into the
        /// store on every call.
        /// </summary>
        public object GetPlugger()
        {
            AlgoPluginStore.uftactions = uftActions;
            AlgoPluginStore.NorenApi = GetNorenApi;
            AlgoPluginStore.uftDb = uftDb;

            if (!AlgoPluginStore.bWindowsCreated)
            {
                CreateWindows();
                StartLoading();
            }
            return GetView();
        }
        #endregion

        /// <summary>
        /// The view the host shows for this plug-in.
        /// </summary>
        protected abstract object GetView();

        /// <summary>
        /// Makes the order entry, which builds its input map once it has loaded, and the editor.
        /// </summary>
        private static void CreateWindows()
        {
            AlgoPluginStore.algoOrdEntry = new AlgoOrdEntry();
            AlgoPluginStore.algoOrdEntry.Loaded += OnOrdEntryLoaded;
            AlgoPluginStore.algoEditor = new AlgoEditor();
            AlgoPluginStore.bWindowsCreated = true;
        }

        private static void OnOrdEntryLoaded(object sender, RoutedEventArgs e)
        {
            AlgoOrdEntry ordEntry = (AlgoOrdEntry)sender;
            ordEntry.Loaded -= OnOrdEntryLoaded;
            ordEntry.vModel.BuildExeInputMap();
        }

        /// <summary>
        /// Sends the start-up requests and loads the external algos; the order entry offers the
        /// switch to them only when some are loaded.
        /// </summary>
        private static void StartLoading()
        {
            AlgoRequestHndler.SubscribeAlgoDefValues();
            AlgoPluginStore.GetAllAlgo();
            AlgoRequestHndler.GetDistributionNames();
            AlgoRequestHndler.GetAlgoConfig();
            AlgoRequestHndler.GetIndexList();
            AlgoPluginStore.algoOrdEntryVm.ShowExtToggle = AlgoPluginStore.algoHndl.LoadExtAlgos() ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    /// The algo order entry window.
    /// </summary>
    [Export(typeof(IUFTPlugin))]
    public class AlgoPluginApp : AlgoPluginBase
    {
        public AlgoPluginApp() : base(AlgoConstant.PLUGIN_NAME, AlgoConstant.PLUGIN_ROLE)
        {
        }

        protected override object GetView()
        {
            return AlgoPluginStore.algoOrdEntry;
        }
    }

    /// <summary>
    /// The algo editor panel.
    /// </summary>
    [Export(typeof(IUFTPlugin))]
    public class AlgoEditorApp : AlgoPluginBase
    {
        public AlgoEditorApp() : base(AlgoConstant.PLUGIN_ALG_EDIT, AlgoConstant.PLUGIN_EDIT_ROLE)
        {
        }

        protected override object GetView()
        {
            return AlgoPluginStore.algoEditor;
        }
    }

    /// <summary>
    /// The basket upload window, made again after it was closed.
    /// </summary>
    [Export(typeof(IUFTPlugin))]
    public class AlgoUploadApp : AlgoPluginBase
    {
        internal static AlgoUploader algoUploader;

        public AlgoUploadApp() : base(AlgoConstant.PLUGIN_ALG_UPLD, AlgoConstant.PLUGIN_UPLD_ROLE)
        {
        }

        protected override object GetView()
        {
            if (algoUploader == null)
            {
                AlgoUploader uploader = new AlgoUploader();
                uploader.Closed += (sender, e) => algoUploader = null;
                algoUploader = uploader;
            }
            return algoUploader;
        }
    }
}
