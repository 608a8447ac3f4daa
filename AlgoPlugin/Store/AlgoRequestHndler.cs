/*
 * Builds and sends every server call of the algo plug-in through AlgoPluginStore.NorenApi. A
 * request first registers, under its AlgoConstant code, the ResponseHandler method that reads its
 * reply, typed to the reply's message, and is then sent under the same code with its message
 * protobuf-serialized. Algo names go out as wire names (AlgoPluginStore.GetActualAlgoName), and
 * name lists as KeyFields. A delete has no reply to read and goes out as an else-message; the
 * pushed default values are subscribed to once. Replies arrive later, so every method returns as
 * soon as the calls are made.
 */
using System.Collections.Generic;
using System.Text;
using NorenPlugin;
using OmsProtos;
using ProtoBuf;

namespace AlgoPlugin.Store
{
    public static class AlgoRequestHndler
    {
        /// <summary>
        /// Registers onReply under strCode for replies of type TReply, then sends data under it.
        /// </summary>
        private static void SendRequest<TReply>(string strLabel, string strCode, OnResponse onReply, byte[] data, byte[] echoBack = null) where TReply : IExtensible
        {
            AlgoPluginStore.NorenApi.NorenApi_RegisterRequest(strCode, new NorenApiResponse<TReply>(onReply), AlgoPluginStore.NorenApi.GetRequestEndPoint());
            AlgoPluginStore.NorenApi.NorenApi_SendRequest(strLabel, AlgoPluginStore.NorenApi.GetRequestEndPoint(), strCode, data, echoBack);
        }

        /// <summary>
        /// A KeyFields message carrying keys.
        /// </summary>
        private static KeyFields ToKeyFields(IEnumerable<string> keys)
        {
            KeyFields keyFields = new KeyFields();
            keyFields.Keys.AddRange(keys);
            return keyFields;
        }

        /// <summary>
        /// The wire names of every listed variant of an algo named by display name, or the name
        /// itself when none is listed.
        /// </summary>
        private static List<string> GetActualNames(string algoName)
        {
            List<string> actualNames = new List<string>();
            foreach (string variant in AlgoPluginStore.GetAvailVarForAlgo(algoName))
                actualNames.Add(AlgoPluginStore.GetActualAlgoName(algoName, variant));
            if (actualNames.Count == 0)
                actualNames.Add(algoName);
            return actualNames;
        }

        /// <summary>
        /// An AlgoExecutor naming one basket, line or sub-line; line and sub-line ids that are not
        /// positive stay unset.
        /// </summary>
        private static AlgoExecutor ToExecutorIds(string strBasketId, string strLineId, string strSubLineId)
        {
            AlgoExecutor algoExe = new AlgoExecutor();
            algoExe.BasketOrderId = GeneralConvertor.ConvertStringToUlong(strBasketId);
            if (GeneralConvertor.GetLongValue(strLineId) > 0)
                algoExe.LineOrderId = GeneralConvertor.ConvertStringToUlong(strLineId);
            if (GeneralConvertor.GetLongValue(strSubLineId) > 0)
                algoExe.SubLineOrderId = GeneralConvertor.ConvertStringToUlong(strSubLineId);
            return algoExe;
        }

        /// <summary>
        /// The wire names of every algo; the reply then asks for the default values.
        /// </summary>
        public static void GetAlgoList()
        {
            SendRequest<KeyFields>("Get Algo List", AlgoConstant.REQ_GET_ALGO_LIST, ResponseHandler.OnGetAlgoList, null);
        }

        /// <summary>
        /// The default values of every algo, one Algodetails each.
        /// </summary>
        public static void GetAllAlgoDefValues()
        {
            SendRequest<Algodetails>("Get Algo Default Values", AlgoConstant.REQ_GET_ALL_DEF, ResponseHandler.OnGetAllAlgoDefValues, null);
        }

        /// <summary>
        /// Default values the server pushes when they change.
        /// </summary>
        public static void SubscribeAlgoDefValues()
        {
            AlgoPluginStore.NorenApi.NorenApi_Subscribe(AlgoConstant.SUB_ALGO_DEF, new NorenApiPublish<Algodetails>(ResponseHandler.OnAlgoDefValuesUpdates), AlgoPluginStore.NorenApi.GetRequestEndPoint());
        }

        /// <summary>
        /// With bMapName, algoName is a display name and variant picks its wire name; otherwise
        /// algoName is already a wire name.
        /// </summary>
        public static void GetAlgoInfo(string algoName, string variant, bool bMapName = true)
        {
            string strActualName = bMapName ? AlgoPluginStore.GetActualAlgoName(algoName, variant) : algoName;
            SendRequest<AlgoDefinition>("Get Algo Info : " + strActualName, AlgoConstant.REQ_GET_ALGO_INFO, ResponseHandler.OnGetAlgoInfo, ApiUtils.ProtoSerialize(ToKeyFields(new[] { strActualName })));
        }

        /// <summary>
        /// One request for the definitions of every listed variant of an algo; a wire name given
        /// with bMapName false is asked for as it is.
        /// </summary>
        public static void GetAlgoInfoAllVar(string algoName, bool bMapName)
        {
            List<string> actualNames = bMapName ? GetActualNames(algoName) : new List<string> { algoName };
            SendRequest<AlgoDefinition>("Get Algo Info : " + algoName, AlgoConstant.REQ_GET_ALGO_INFO, ResponseHandler.OnGetAlgoInfo, ApiUtils.ProtoSerialize(ToKeyFields(actualNames)));
        }

        /// <summary>
        /// Sends a new or changed definition; its wire name comes back as the ASCII EchoBack, from
        /// which OnAddModAlgo lists it and asks for its definition.
        /// </summary>
        public static void AddModAlgo(AlgoDefinition algoDef, bool bIsNew)
        {
            string strLabel = (bIsNew ? "Create Algo : " : "Update Algo : ") + algoDef.AlgoName;
            SendRequest<AlgoDefinition>(strLabel, AlgoConstant.REQ_ADDMOD_ALGO, ResponseHandler.OnAddModAlgo, ApiUtils.ProtoSerialize(algoDef), Encoding.ASCII.GetBytes(algoDef.AlgoName));
        }

        /// <summary>
        /// Deletes every listed variant of an algo, named by display name.
        /// </summary>
        public static void DeleteAlgo(string algoName)
        {
            AlgoPluginStore.NorenApi.NorenApi_SendElseMessage("Delete Algo : " + algoName, AlgoPluginStore.NorenApi.GetRequestEndPoint(), new string[1] { AlgoConstant.REQ_DELETE_ALGO }, ApiUtils.ProtoSerialize(ToKeyFields(GetActualNames(algoName))), false);
        }

        /// <summary>
        /// The distribution names, for the Distribution choices.
        /// </summary>
        public static void GetDistributionNames()
        {
            SendRequest<KeyFields>("Get Distribution List", AlgoConstant.REQ_GET_DISTRIB_LIST, ResponseHandler.OnGetAlgoDistributions, null);
        }

        /// <summary>
        /// The algo configuration: the exchanges whose algo ID is mandatory.
        /// </summary>
        public static void GetAlgoConfig()
        {
            SendRequest<ConfigData>("Get Algo Config", AlgoConstant.NOREN_GET_CONFIG_DATA, ResponseHandler.OnGetAlgoConfig, null);
        }

        /// <summary>
        /// The index names and tokens of each exchange segment.
        /// </summary>
        public static void GetIndexList()
        {
            SendRequest<Indexdata>("Get Index List", AlgoConstant.REQ_GET_INDEX_LIST, ResponseHandler.OnGetIndexList, null);
        }

        /// <summary>
        /// The scrip groups a distribution can be built on.
        /// </summary>
        public static void GetScripGrps()
        {
            SendRequest<KeyFields>("Get Distribution Scrip Groups", AlgoConstant.REQ_GET_SCRIPGRPS, ResponseHandler.OnGetScripGrps, null);
        }

        /// <summary>
        /// Creates a distribution named strDistName on the scrip group strScripGrp; the keys are
        /// the name, then the group.
        /// </summary>
        public static void CreateDistribution(string strDistName, string strScripGrp)
        {
            SendRequest<GenAck>("Create Distribution : " + strDistName, AlgoConstant.REQ_CREATE_DISTRIB, ResponseHandler.OnCreateDistribution, ApiUtils.ProtoSerialize(ToKeyFields(new[] { strDistName, strScripGrp })));
        }

        /// <summary>
        /// The distribution of a line: with bLive the named distribution as it is set up, otherwise
        /// the one the line's running executor works to.
        /// </summary>
        public static void GetDistributionInfo(bool bLive, AlgoItemData itemData)
        {
            AlgoBasketOrderInfo bluInfo = itemData.curBluInfo;
            AlgoExecutor algoExe = ToExecutorIds(bluInfo?.BasketId, bluInfo?.LineId, bluInfo?.SubLineId);
            algoExe.Distribution = itemData.Distribution;
            string strCode = bLive ? AlgoConstant.REQ_ORG_DISTRIB_INFO : AlgoConstant.REQ_RECAL_DISTRIB_INFO;
            SendRequest<VwapData>("Get Distribution : " + itemData.Distribution, strCode, ResponseHandler.OnGetVwapInfo, ApiUtils.ProtoSerialize(algoExe));
        }

        /// <summary>
        /// The status of the executor running on a basket, line or sub-line.
        /// </summary>
        public static void GetAlgoExeStatus(string strBasketId, string strLineId, string strSubLineId)
        {
            SendRequest<AlgoExecutor>("Get Algo Status : " + strBasketId + "-" + strLineId + "-" + strSubLineId, AlgoConstant.REQ_GET_EXEINFO, ResponseHandler.OnGetAlgoExeStatus, ApiUtils.ProtoSerialize(ToExecutorIds(strBasketId, strLineId, strSubLineId)));
        }

        /// <summary>
        /// The executor running on a basket, line or sub-line, for its read-only values.
        /// </summary>
        public static void GetBLU_AlgoInfo(string strBasketId, string strLineId, string strSubLineId)
        {
            SendRequest<AlgoExecutor>("Get Algo Info : " + strBasketId + "-" + strLineId + "-" + strSubLineId, AlgoConstant.REQ_GET_EXEINFO, ResponseHandler.OnGetBLUAlgoInfo, ApiUtils.ProtoSerialize(ToExecutorIds(strBasketId, strLineId, strSubLineId)));
        }

        /// <summary>
        /// Places the algo on a line (bIsLine) or an underline.
        /// </summary>
        public static void PlaceAlgoLineUnderLine(BasketOrderParams basketParams, string algoName, string strBleInfo, bool bIsLine = false)
        {
            string strCode = bIsLine ? AlgoConstant.REQ_PLACE_MOD_LINE : AlgoConstant.REQ_PLACE_MOD_UNDLINE;
            SendRequest<BasketOrderAck>("Place Algo " + algoName + " : " + strBleInfo, strCode, ResponseHandler.OnPlaceModifyBLU, ApiUtils.ProtoSerialize(basketParams));
        }

        /// <summary>
        /// Modifies the algo on a line (bIsLine) or an underline; a changed total quantity modifies
        /// the line itself, otherwise only its algo.
        /// </summary>
        public static void ModifyAlgoLineUnderLine(BasketOrderParams basketParams, bool bIsLine, bool bDiffOrdQty)
        {
            string strCode = bDiffOrdQty ? (bIsLine ? AlgoConstant.REQ_MOD_LINE : AlgoConstant.REQ_MOD_UNDLINE)
                                         : (bIsLine ? AlgoConstant.REQ_PLACE_MOD_LINE : AlgoConstant.REQ_PLACE_MOD_UNDLINE);
            SendRequest<BasketOrderAck>("Modify Algo " + basketParams.Algoexec?.AlgoName + " : " + basketParams.BasketOrderId + "-" + basketParams.LineOrderId, strCode, ResponseHandler.OnPlaceModifyBLU, ApiUtils.ProtoSerialize(basketParams));
        }

        /// <summary>
        /// Modifies a line (bIsLine) or an underline running an external algo.
        /// </summary>
        public static void ModifyExtAlgoLineUnderLine(BasketOrderParams basketParams, bool bIsLine, string algoName)
        {
            string strCode = bIsLine ? AlgoConstant.REQ_MOD_LINE : AlgoConstant.REQ_MOD_UNDLINE;
            SendRequest<BasketOrderAck>("Modify Algo " + algoName + " : " + basketParams.BasketOrderId + "-" + basketParams.LineOrderId, strCode, ResponseHandler.OnPlaceModifyBLU, ApiUtils.ProtoSerialize(basketParams));
        }

        /// <summary>
        /// Creates a line running the algo under the basket.
        /// </summary>
        public static void CreateAlgoLine(BasketOrderParams basketParams, string algoName)
        {
            SendRequest<BasketOrderAck>("Create Algo Line " + algoName + " : " + basketParams.BasketOrderId, AlgoConstant.REQ_CREATE_ALGO_LINE, ResponseHandler.OnPlaceModifyBLU, ApiUtils.ProtoSerialize(basketParams));
        }

        /// <summary>
        /// Creates an underline running the algo under the line.
        /// </summary>
        public static void CreateAlgoUnderLine(BasketOrderParams basketParams, string algoName)
        {
            SendRequest<BasketOrderAck>("Create Algo UnderLine " + algoName + " : " + basketParams.BasketOrderId + "-" + basketParams.LineOrderId, AlgoConstant.REQ_CREATE_ALGO_UNDLINE, ResponseHandler.OnPlaceModifyBLU, ApiUtils.ProtoSerialize(basketParams));
        }

        /// <summary>
        /// Creates the basket with the algo on its line.
        /// </summary>
        public static void CreateAlgoBasket(BasketOrderParams basketParams, string algoName)
        {
            SendRequest<BasketOrderAck>("Create Algo Basket " + algoName + " : " + basketParams.TradingSymbol, AlgoConstant.REQ_CREATE_BASKET, ResponseHandler.OnPlaceModifyBLU, ApiUtils.ProtoSerialize(basketParams));
        }
    }
}
