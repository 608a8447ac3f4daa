/*
 * Holds the message keys that ReqHandler uses to register and send server calls, plus the identity
 * values that SoldeNixApp reports to the host.
 */
using System.Windows;

namespace SoldeNix
{
    public static class SoldeNixConstants
    {
        internal const string NOREN_BLU_SET_LIMITS = "bStLt";
        /// <summary>
        /// Each of these keys serves both as the registration key for the typed reply and as the
        /// message key of the request.
        /// </summary>
        internal const string NOREN_BLU_GET_LIMITS_PARAMS = "bGtPrms";
        internal const string NOREN_BLU_GET_PROFILE_INFO = "bGtProfInf";
        internal const string NOREN_BLU_GET_PROFILE_LIST = "bGtProflst";
        internal const string NOREN_BLU_GET_RULE_LIST = "bGtrulslst";
        /// <summary>
        /// Update keys go out as the single entry of SendElseMessage's key array.
        /// </summary>
        internal const string NOREN_UPDATE_PROFILE = "BPF";
        internal const string NOREN_UPDATE_LIMITS = "BLT";
        internal const string PREFIX_ACCOUNTS = "C-";
        internal const string PREFIX_DEALERS = "D-";
        /// <summary>
        /// Copied into SoldeNixApp's plugin identity properties as their defaults.
        /// </summary>
        public const int PLUGIN_SCHEMA = 101;
        public const string PLUGIN_VERSION = "1.2.0";
        public const string PLUGIN_NAME = "BluRisk";
        public const string PLUGIN_ROLE = "AR_PLUGS_NORRELIX";
        public static string UFT_FILE_PLUGIN_LAYOUTS = "NORRELIXLayOut.xml";
    }
}
