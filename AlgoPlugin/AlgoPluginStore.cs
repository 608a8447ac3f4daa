/*
 * Holds the process-wide state that the plug-in entries, AlgoRequestHndler, ResponseHandler and
 * the windows share, and the algo definitions and default values the server sends. The API fields
 * stay null until a plug-in entry's GetPlugger fills them, and the windows until an entry or a
 * view model creates them; the collections exist from the start, so views can bind to them before
 * any reply. The store touches a window only once the entries have made them.
 * The server names each variant of an algo by a wire name: the display name, an underscore and
 * the variant's library code (AlgoConstant.GetLibFormat), so TWAP Aggressive, Passive and Normal
 * are "TWAP_0", "TWAP_1" and "TWAP_2". The algo list holds wire names, which are split into the
 * display names of algoNames and the variants of each; a name not ending in a variant code is a
 * display name with no variant. Definitions are kept by wire name. Default values are kept by
 * display name and scope (exchange, token, user); an order gets the records whose scope fits it,
 * merged so the most specific one wins.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlgoPlugin.Store;
using NorenPlugin;
using OmsProtos;
using ProtoBuf;

namespace AlgoPlugin
{
    public static class AlgoPluginStore
    {
        public static IUFTActions uftactions;
        public static INorenApi NorenApi;
        public static IUFTDb uftDb;

        public static AlgoOrdEntry algoOrdEntry;
        public static AlgoOrdEntryVModel algoOrdEntryVm;
        public static AlgoEditor algoEditor;
        public static DistributionWin distributionWin;
        public static EditDistributionWin editDistributionWin;
        public static ViewDefParams algoDefParams;
        /// <summary>
        /// Set by the plug-in entry once the order entry and the editor exist. Until then the store
        /// reaches no window, so its logic also runs where WPF cannot load.
        /// </summary>
        internal static bool bWindowsCreated;

        internal static MyAlgoHndl algoHndl = new MyAlgoHndl();

        /// <summary>
        /// Display names of the server's algos, in the order the list gave them.
        /// </summary>
        public static ObservableCollection<string> algoNames = new ObservableCollection<string>();
        /// <summary>
        /// Names of the external algos loaded from .algo files.
        /// </summary>
        public static ObservableCollection<string> myAlgoNames = new ObservableCollection<string>();
        public static ObservableCollection<string> algoDistribNames = new ObservableCollection<string>();
        public static ObservableCollection<string> indexList = new ObservableCollection<string>();
        /// <summary>
        /// Keyed "ExchSeg|Token".
        /// </summary>
        public static Dictionary<string, IndexItem> indexMap = new Dictionary<string, IndexItem>();
        public static Dictionary<string, List<AlgoExtParams>> extAlgoInfoMap = new Dictionary<string, List<AlgoExtParams>>();

        /// <summary>
        /// Display name to its listed variants, in library-code order.
        /// </summary>
        private static readonly Dictionary<string, List<string>> algoVarMap = new Dictionary<string, List<string>>();
        /// <summary>
        /// Wire name to its definition.
        /// </summary>
        private static readonly Dictionary<string, AlgoDefinition> algoDefMap = new Dictionary<string, AlgoDefinition>();
        /// <summary>
        /// Display name to its default-value records, keyed "ExchSeg|Token|UserId" by scope.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, Algodetails>> defValuesMap = new Dictionary<string, Dictionary<string, Algodetails>>();

        private const char VAR_SEP = '_';

        #region Names

        /// <summary>
        /// The wire name of a variant of the algo: ("TWAP", "Passive") gives "TWAP_1". Without a
        /// variant the name is returned as given.
        /// </summary>
        public static string GetActualAlgoName(string algoName, string variant)
        {
            if (string.IsNullOrEmpty(algoName) || string.IsNullOrEmpty(variant))
                return algoName;
            return algoName + VAR_SEP + AlgoConstant.GetLibFormat(variant);
        }

        /// <summary>
        /// The display name of a wire name: "TWAP_1" gives "TWAP". A name not ending in a variant
        /// code is returned as given.
        /// </summary>
        public static string GetDisplayAlgoName(string actualName)
        {
            return SplitAlgoName(actualName, out string variant);
        }

        /// <summary>
        /// Splits a wire name into its display name and variant ("TWAP_1" gives "TWAP" and
        /// "Passive"); a name not ending in a variant code keeps an empty variant.
        /// </summary>
        private static string SplitAlgoName(string actualName, out string variant)
        {
            variant = string.Empty;
            int iSep = actualName == null ? -1 : actualName.LastIndexOf(VAR_SEP);
            if (iSep <= 0)
                return actualName;

            // Only a code that converts to a variant and back to itself counts, so "TWAP_5" or
            // "MY_ALGO" stay whole.
            string strCode = actualName.Substring(iSep + 1);
            string strVariant = AlgoDataHelper.ToExecutionType(strCode);
            if (AlgoConstant.GetLibFormat(strVariant).ToString() != strCode)
                return actualName;

            variant = strVariant;
            return actualName.Substring(0, iSep);
        }

        /// <summary>
        /// A listed display name as it is; any other name is read as a wire name.
        /// </summary>
        private static string ToDisplayName(string algoName)
        {
            if (algoName == null || algoVarMap.ContainsKey(algoName))
                return algoName;
            return GetDisplayAlgoName(algoName);
        }

        /// <summary>
        /// Lists the algos of the given wire names: each new display name joins algoNames (and the
        /// open order entry's store-algo choices), each new variant its algo's variants. bIsNew
        /// marks a list just received after ClearTanAlgoMap, false one name the server has just
        /// added; both are listed the same way.
        /// </summary>
        public static void AddToAvailAlgoList(List<string> actualNames, bool bIsNew)
        {
            foreach (string actualName in actualNames)
            {
                if (string.IsNullOrEmpty(actualName))
                    continue;

                string algoName = SplitAlgoName(actualName, out string variant);
                if (!algoVarMap.TryGetValue(algoName, out List<string> variants))
                {
                    algoVarMap.Add(algoName, variants = new List<string>());
                    algoNames.Add(algoName);
                    if (bWindowsCreated)
                        AddToOrdEntryAlgoNames(algoName);
                }

                if (variant.Length > 0 && !variants.Contains(variant))
                {
                    variants.Add(variant);
                    variants.Sort((a, b) => AlgoConstant.GetLibFormat(a).CompareTo(AlgoConstant.GetLibFormat(b)));
                }
            }
        }

        /// <summary>
        /// Adds the name to the order entry's choices while they list store algos, as MyAlgoHndl
        /// does for external ones. Kept apart because naming the view model's type loads WPF.
        /// </summary>
        private static void AddToOrdEntryAlgoNames(string algoName)
        {
            if (algoOrdEntryVm != null && !algoOrdEntryVm.bMyAlgo && !algoOrdEntryVm.srcAlgoName.Contains(algoName))
                algoOrdEntryVm.srcAlgoName.Add(algoName);
        }

        /// <summary>
        /// The listed variants of an algo named by display or wire name; empty, never null, for
        /// an unknown or null name.
        /// </summary>
        public static List<string> GetAvailVarForAlgo(string algoName)
        {
            if (algoName != null && algoVarMap.TryGetValue(ToDisplayName(algoName), out List<string> variants))
                return new List<string>(variants);
            return new List<string>();
        }

        /// <summary>
        /// Whether the server lists an algo of this display name.
        /// </summary>
        public static bool IsAlgoExist(string algoName)
        {
            return !string.IsNullOrEmpty(algoName) && algoVarMap.ContainsKey(algoName);
        }

        /// <summary>
        /// Whether the text names a listed variant of the algo, ignoring case as
        /// AlgoDataHelper.LibExecutionType does when the upload keeps the variant.
        /// </summary>
        public static bool IsValidAlgoVar(string algoName, string variant)
        {
            return GetAvailVarForAlgo(algoName).Exists(v => string.Equals(v, variant, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Forgets the server's algos: the list, the variants and the definitions, and the order
        /// entry's store-algo choices, which AddToAvailAlgoList fills again.
        /// </summary>
        public static void ClearTanAlgoMap()
        {
            algoNames.Clear();
            algoVarMap.Clear();
            algoDefMap.Clear();
            if (bWindowsCreated)
                ClearOrdEntryAlgoNames();
        }

        /// <summary>
        /// Clears the order entry's choices while they list store algos. Kept apart for the same
        /// reason as AddToOrdEntryAlgoNames.
        /// </summary>
        private static void ClearOrdEntryAlgoNames()
        {
            if (algoOrdEntryVm != null && !algoOrdEntryVm.bMyAlgo)
                algoOrdEntryVm.srcAlgoName.Clear();
        }

        /// <summary>
        /// Forgets the external algos.
        /// </summary>
        public static void ClearTeaAlgoMap()
        {
            extAlgoInfoMap.Clear();
            myAlgoNames.Clear();
        }

        /// <summary>
        /// Asks the server for its algo list again.
        /// </summary>
        public static void GetAllAlgo()
        {
            AlgoRequestHndler.GetAlgoList();
        }

        #endregion

        #region Definitions

        /// <summary>
        /// Keeps the definition under its wire name, replacing an older one, and hands it to the
        /// editor and the order entry, which reload it when it is the one they show.
        /// </summary>
        public static void AddUpdateAlgoDef(AlgoDefinition algoDef)
        {
            if (algoDef == null || string.IsNullOrEmpty(algoDef.AlgoName))
                return;

            algoDefMap[algoDef.AlgoName] = algoDef;
            if (bWindowsCreated)
                RefreshLoadedAlgo(algoDef);
        }

        /// <summary>
        /// Kept apart from AddUpdateAlgoDef, which runs before the windows exist, because naming a
        /// window type loads WPF.
        /// </summary>
        private static void RefreshLoadedAlgo(AlgoDefinition algoDef)
        {
            algoEditor?.vModel?.RefreshLoadedAlgo(algoDef);
            algoOrdEntryVm?.RefreshLoadedAlgo(algoDef);
        }

        /// <summary>
        /// The definition of one variant of an algo named by display name, or of a wire name given
        /// with no variant; null when not loaded.
        /// </summary>
        public static AlgoDefinition GetAlgoDefinition(string algoName, string variant)
        {
            if (string.IsNullOrEmpty(algoName))
                return null;
            algoDefMap.TryGetValue(GetActualAlgoName(algoName, variant), out AlgoDefinition algoDef);
            return algoDef;
        }

        /// <summary>
        /// A wire name's own definition, or else the first loaded of its algo's listed variants;
        /// null when none is loaded.
        /// </summary>
        public static AlgoDefinition GetAlgoDefinition_AnyVar(string algoName)
        {
            if (string.IsNullOrEmpty(algoName))
                return null;
            if (algoDefMap.TryGetValue(algoName, out AlgoDefinition algoDef))
                return algoDef;

            string strDisplayName = ToDisplayName(algoName);
            foreach (string variant in GetAvailVarForAlgo(strDisplayName))
            {
                if (algoDefMap.TryGetValue(GetActualAlgoName(strDisplayName, variant), out algoDef))
                    return algoDef;
            }
            return null;
        }

        /// <summary>
        /// Whether the variant's definition is loaded; with no variant, whether any is.
        /// </summary>
        public static bool IsAlgoDefLoaded(string algoName, string variant)
        {
            if (string.IsNullOrEmpty(variant))
                return GetAlgoDefinition_AnyVar(algoName) != null;
            return GetAlgoDefinition(algoName, variant) != null;
        }

        /// <summary>
        /// Whether any variant's definition of the algo is loaded.
        /// </summary>
        public static bool IsAlgoDefLoadedAnyVar(string algoName)
        {
            return GetAlgoDefinition_AnyVar(algoName) != null;
        }

        /// <summary>
        /// Asks for the definitions of every listed algo that has none loaded, so the upload
        /// templates can be written from them.
        /// </summary>
        public static void InitAlgoChildParamsForUpload()
        {
            foreach (string algoName in algoNames)
            {
                if (!IsAlgoDefLoadedAnyVar(algoName))
                    AlgoRequestHndler.GetAlgoInfoAllVar(algoName, true);
            }
        }

        #endregion

        #region Default values

        /// <summary>
        /// Keeps a default-value record, replacing the one of the same algo and scope. bIsUpdate
        /// marks one the server pushed after a change, which is logged.
        /// </summary>
        public static void AddUpdateToDefValuesMap(Algodetails algoDetails, bool bIsUpdate)
        {
            if (algoDetails == null || string.IsNullOrEmpty(algoDetails.AlgoName))
                return;

            string strDisplayName = ToDisplayName(algoDetails.AlgoName);
            if (!defValuesMap.TryGetValue(strDisplayName, out Dictionary<string, Algodetails> scopeMap))
                defValuesMap.Add(strDisplayName, scopeMap = new Dictionary<string, Algodetails>());
            scopeMap[algoDetails.ExchSeg + "|" + algoDetails.Token + "|" + algoDetails.UserId] = algoDetails;

            if (bIsUpdate)
                uftactions?.AddLog("Algo default values updated : " + strDisplayName, string.Empty, ApiConstants.LogMsgType.Info);
        }

        /// <summary>
        /// The default values for an order of the algo (display or wire name): every record whose
        /// scope fits the scrip and the item's user, merged so a more specific record overrides a
        /// wider one field by field. Null when none fits.
        /// </summary>
        public static Algodetails GetAlgoDefValues(string algoName, AlgoItemData itemData, ScripData scripData)
        {
            if (string.IsNullOrEmpty(algoName) || !defValuesMap.TryGetValue(ToDisplayName(algoName), out Dictionary<string, Algodetails> scopeMap))
                return null;

            var rankedMap = new SortedDictionary<int, Algodetails>();
            foreach (Algodetails algoDetails in scopeMap.Values)
            {
                int iRank = GetScopeRank(algoDetails, itemData, scripData);
                // The merge writes into the first record, so it gets copies.
                if (iRank >= 0)
                    rankedMap[iRank] = Serializer.DeepClone(algoDetails);
            }
            return AlgoDataHelper.MergeBestMatchDefValues(rankedMap);
        }

        /// <summary>
        /// How closely a record's scope fits the order: each part the record names must match and
        /// adds 1 for the exchange, 2 for the token and 4 for the user, so a record for everything
        /// ranks 0. A part that differs gives -1.
        /// </summary>
        private static int GetScopeRank(Algodetails algoDetails, AlgoItemData itemData, ScripData scripData)
        {
            string[] recScope = { algoDetails.ExchSeg, algoDetails.Token, algoDetails.UserId };
            string[] ordScope = { scripData?.Exchange, scripData?.Token, itemData?.selectedUser };
            int iRank = 0;
            for (int i = 0; i < recScope.Length; i++)
            {
                if (string.IsNullOrEmpty(recScope[i]))
                    continue;
                if (recScope[i] != ordScope[i])
                    return -1;
                iRank += 1 << i;
            }
            return iRank;
        }

        #endregion
    }
}
