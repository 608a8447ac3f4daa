/*
 * Is exported through MEF as the host's IUFTPlugin. The host fills in the API, action and database
 * properties, then calls GetPlugger. GetPlugger copies them into the static SoldeNixStores fields
 * that ReqHandler and the view models read. It then runs the one-time panel setup and hands back
 * the shared SoldeNixUserControl. The caption, icon and identity properties only report values to
 * the host.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using NorenPlugin;


namespace SoldeNix

{
    [Export(typeof(IUFTPlugin))]
    public class SoldeNixApp : IUFTPlugin
    {
        private bool _loadlogin = false;
        /// <summary>
        /// Taken from the static SoldeNixStores.NORRELIXWindow, so every plugin instance shows and
        /// returns the same control object.
        /// </summary>
        private SoldeNixUserControl norrelix = SoldeNixStores.NORRELIXWindow;
        private List<UserControl> lstNORRELIX = new List<UserControl>();   
        private List<string> _client = new();
        #region IUFTPlugin Members
        public PluginParameters args { get; set; }
        public string PluggerName { get; set; } = SoldeNixConstants.PLUGIN_NAME;

        public string PluggerRoleKey { get; set; } = SoldeNixConstants.PLUGIN_ROLE;

        public int NPlugSchema { get; set; } = SoldeNixConstants.PLUGIN_SCHEMA;

        public string PluginVersion { get; set; } = SoldeNixConstants.PLUGIN_VERSION;
        /// <summary>
        /// With more than one entry in lstNORRELIX, the count is appended to the name: "BluRisk"
        /// with 3 entries gives "BluRisk3". Otherwise the caption is the name, or empty when the
        /// name is null.
        /// </summary>
        public string PluggerCaption
        {
            get
            {
                if (lstNORRELIX.Count > 1)
                {
                    return string.Format("{0}{1}", PluggerName, lstNORRELIX.Count);
                }
                return PluggerName ?? "";
            }
        }

        public IUFTActions uftActions { get; set; }
        public bool LoadonLogin
        {
            get => _loadlogin;
            set => _loadlogin = value;
        }
        /// <summary>
        /// The host must set GetOrderApi, GetNorenApi, GetRequestApi, uftActions and uftDb before
        /// calling this. Their references are copied at this moment, and later changes to the
        /// properties reach SoldeNixStores only on the next call.
        /// </summary>
        public object GetPlugger()
        {
            SoldeNixStores.OrderApi = GetOrderApi;
            SoldeNixStores.NorenApi = GetNorenApi;
            SoldeNixStores.ReqApi = GetRequestApi;
            SoldeNixStores.uftactions = uftActions;
            SoldeNixStores.uftdb = uftDb;
            // Panel setup runs on every call while bInitializeSuccess is still false. It needs
            // SoldeNixStores.PluginVM to be assigned by then.
            if(!SoldeNixStores.bInitializeSuccess)
                SoldeNixStores.PluginVM.InitializePanels();
            return norrelix;
        }

        /// <summary>
        /// Asks the shared control for the icon each time the host reads this property.
        /// </summary>
        public BitmapImage PluginBitmap
        {
            get
            {
                return norrelix.GetPluginIcon();
            }
        }

        public IOrderApi GetOrderApi
        {
            get;
            set;
        }

        public INorenApi GetNorenApi
        {
            get;
            set;
        }

        public IReqApi GetRequestApi
        {
            get;
            set;
        }

        public bool HideInRibbon
        {
            get;
            set;
        }

        public string MenuName
        {
            get;
            set;
        } = "Blu";
        public string GroupName
        {
            get;
            set;
        } = "";

        public IUFTDb uftDb
        {
            get;
            set;
        }

        public string Shortcut
        {
            get;
            set;
        }
        public string ShrtctTrgtClass
        {
            get;
            set;
        }

        public string PluginBuildNum
        {
            get;
            set;
        } = "17102022";
        #endregion
    }
}
