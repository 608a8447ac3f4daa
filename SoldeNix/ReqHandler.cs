/*
 * Builds and sends every server call of the add-in through the shared SoldeNixStores.NorenApi,
 * whose request endpoint is fetched again on each call. Queries first register a response handler,
 * typed to the expected reply message, under the same key the request is then sent with. The reply
 * is thus routed to the caller's OnResponse callback. Updates are protobuf-serialized and sent
 * with NorenApi_SendElseMessage, and no response is registered for them. Every method returns true
 * once the calls are made; the value says nothing about delivery or the reply.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using OmsProtos;
using System.Runtime.Serialization.Json;
using NorenPlugin;

namespace SoldeNix
{
    public static class ReqHandler
    {
        /// <summary>
        /// Limits must not be null, since its EntityId labels the outgoing message; the whole
        /// BluLimits message, edited through BluEntityData, is the body.
        /// </summary>
        public static void UpdateEntityLimits(BluLimits Limits)
        {
            byte[] ElseData = NorenNORRELIXUtils.ProtoSerialize<BluLimits>(Limits);
            SoldeNixStores.NorenApi.NorenApi_SendElseMessage("Update Limits :" + Limits.EntityId, SoldeNixStores.NorenApi.GetRequestEndPoint(), new string[1] { SoldeNixConstants.NOREN_UPDATE_LIMITS }, ElseData, false);                        
        }
        public static bool GetProfileList(OnResponse OnProfileList)
        {
            // The handler is registered under NOREN_BLU_GET_PROFILE_LIST before the request goes
            // out with that key, so the BluProfileList reply reaches OnProfileList.
            SoldeNixStores.NorenApi.NorenApi_RegisterRequest(SoldeNixConstants.NOREN_BLU_GET_PROFILE_LIST, new NorenApiResponse<BluProfileList>(OnProfileList), SoldeNixStores.NorenApi.GetRequestEndPoint());
            SoldeNixStores.NorenApi.NorenApi_SendRequest("Get Blu Profile List", SoldeNixStores.NorenApi.GetRequestEndPoint(), SoldeNixConstants.NOREN_BLU_GET_PROFILE_LIST, null, null);
                        
            return true;
        }

        /// <summary>
        /// ProfileList needs at least one name, because the first one labels the request; the whole
        /// list is serialized as the body and the reply is decoded as a single BluProfile.
        /// </summary>
        public static bool GetProfileInfo(OnResponse OnProfileInfo, BluProfileList ProfileList)
        {
            byte[] ElseData = NorenNORRELIXUtils.ProtoSerialize<BluProfileList>(ProfileList);
            SoldeNixStores.NorenApi.NorenApi_RegisterRequest(SoldeNixConstants.NOREN_BLU_GET_PROFILE_INFO, new NorenApiResponse<BluProfile>(OnProfileInfo), SoldeNixStores.NorenApi.GetRequestEndPoint());
            // With an empty ProfileNames list, this indexing throws before anything is sent,
            // although the handler above is already registered.
            SoldeNixStores.NorenApi.NorenApi_SendRequest("Get ProfileInfo: " + ProfileList.ProfileNames[0], SoldeNixStores.NorenApi.GetRequestEndPoint(), SoldeNixConstants.NOREN_BLU_GET_PROFILE_INFO, ElseData, null);
            return true;
        }
        public static bool GetBluProfileList(OnResponse OnGetProfileListResponse)
        {            
            SoldeNixStores.NorenApi.NorenApi_RegisterRequest(SoldeNixConstants.NOREN_BLU_GET_PROFILE_LIST, new NorenApiResponse<BluProfileList>(OnGetProfileListResponse), SoldeNixStores.NorenApi.GetRequestEndPoint());
            SoldeNixStores.NorenApi.NorenApi_SendRequest("Get Blu Profile List", SoldeNixStores.NorenApi.GetRequestEndPoint(), SoldeNixConstants.NOREN_BLU_GET_PROFILE_LIST, null, null);
            return true;
        }
        public static bool GetBluRuleList(OnResponse OnGetRuleListResponse)
        {            
            SoldeNixStores.NorenApi.NorenApi_RegisterRequest(SoldeNixConstants.NOREN_BLU_GET_RULE_LIST, new NorenApiResponse<BluRuleList>(OnGetRuleListResponse), SoldeNixStores.NorenApi.GetRequestEndPoint());
            SoldeNixStores.NorenApi.NorenApi_SendRequest("Get Blu Rule List", SoldeNixStores.NorenApi.GetRequestEndPoint(), SoldeNixConstants.NOREN_BLU_GET_RULE_LIST, null, null);
            return true;
        }
        /// <summary>
        /// Sends the edited profile under the NOREN_UPDATE_PROFILE key without registering any
        /// response handler; if serialization fails, ElseData is null and is passed on as such.
        /// </summary>
        public static bool SendUpdateProfileElse(BluProfile Profile)
        {            
            byte[] ElseData = NorenNORRELIXUtils.ProtoSerialize<BluProfile>(Profile);
            SoldeNixStores.NorenApi.NorenApi_SendElseMessage("Update Profile:" + Profile.ProfileName, SoldeNixStores.NorenApi.GetRequestEndPoint(), new string[1] { SoldeNixConstants.NOREN_UPDATE_PROFILE }, ElseData, false);
            return true;
        }
        /// <summary>
        /// This is the only request here that passes an echo-back buffer; EchBack goes to
        /// SendRequest unchanged, and the reply is decoded as BluParam for OnLimitParams.
        /// </summary>
        public static bool GetLimitsParams(BluGetParamInput ParamInput, OnResponse OnLimitParams, byte[] EchBack)
        {
            byte[] ElseData = NorenNORRELIXUtils.ProtoSerialize<BluGetParamInput>(ParamInput);
            SoldeNixStores.NorenApi.NorenApi_RegisterRequest(SoldeNixConstants.NOREN_BLU_GET_LIMITS_PARAMS, new NorenApiResponse<BluParam>(OnLimitParams), SoldeNixStores.NorenApi.GetRequestEndPoint());
            SoldeNixStores.NorenApi.NorenApi_SendRequest("Get Limits: " + ParamInput.EntityId, SoldeNixStores.NorenApi.GetRequestEndPoint(), SoldeNixConstants.NOREN_BLU_GET_LIMITS_PARAMS, ElseData,EchBack);
            return true;
        }
    }
}
