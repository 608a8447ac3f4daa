/*
 * Holds process-wide static state that the plugin entry point, ReqHandler and the view models
 * share. The API fields stay null until SoldeNixApp.GetPlugger fills them. The window and both
 * stores are created when the type is first used, so every reader gets the same instances.
 */
using OmsProtos;
using NorenPlugin;

namespace SoldeNix
{
    static class SoldeNixStores
    {
        public static IOrderApi OrderApi;
        public static INorenApi NorenApi;
        public static IReqApi ReqApi;
        public static SoldeNixViewModel PluginVM;
        public static IUFTActions uftactions;
        public static IUFTDb uftdb;
        public static SoldeNixUserControl NORRELIXWindow = new();
        public static NORRELIXProfileViewModel _viewprofile;
        public static NORRELIXEntityViewModel _viewentity;
        /// <summary>
        /// Checked by GetPlugger to decide whether panel setup still has to run.
        /// </summary>
        public static bool bInitializeSuccess = false;
        public static NORRELIXProfileRuleStore _bluRulesStore = new();
        public static BluProfilesStore _bluProfilesStore = new();
        public static string directory = string.Empty;
        public static string path = string.Empty;
    }
}
