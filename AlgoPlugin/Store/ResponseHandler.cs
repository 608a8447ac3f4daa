/*
 * Callbacks for server replies about algorithms. Each one runs its work on the WPF UI thread
 * through Dispatcher.Invoke, because it touches AlgoPluginStore collections and view models used
 * by the views. Most handlers follow one pattern: while IsEndofResp is false, the reply is cast to
 * its protobuf type and applied to the store, and the end-of-response call only hands Payload to
 * AlgoDataHelper.CheckForErrCode. OnAddModAlgo and OnGetVwapInfo do their main work at end of
 * response instead. Some handlers chain further requests through AlgoRequestHndler: an algo list
 * leads to a fetch of default values (and of definitions for an open upload window), a created
 * distribution to a refetch of names, and an added algorithm to a fetch of its definition.
 */
using NorenPlugin;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using static NorenPlugin.ApiConstants;
using static NorenPlugin.GeneralConvertor;

namespace AlgoPlugin.Store
{
    static class ResponseHandler
    {
        /// <summary>
        /// For a valid KeyFields reply, ClearTanAlgoMap runs before the keys are added. Default
        /// values for all algorithms are then requested, even when Keys was empty, and the
        /// definitions of the listed algos while the upload window is open.
        /// </summary>
        public static void OnGetAlgoList(IExtensible oRespParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {

                    KeyFields objKeyFields = oRespParams as KeyFields;
                    if (objKeyFields == null)
                        return;

                    AlgoPluginStore.ClearTanAlgoMap();

                    if (objKeyFields != null)
                    {

                        if (objKeyFields.Keys?.Count > 0)
                        {
                            // The true argument is the IsNew flag; OnAddModAlgo passes false for a
                            // single added name.
                            AlgoPluginStore.AddToAvailAlgoList(objKeyFields.Keys, true);

                            AlgoPluginStore.uftactions.AddLog("Number of Algo retrieved : " + objKeyFields.Keys.Count.ToString(), string.Empty, LogMsgType.INFO);
                        }
                    }

                    AlgoRequestHndler.GetAllAlgoDefValues();
                    // An open upload window imports a row only once its algo's definition is
                    // loaded, and the list has just dropped the definitions.
                    if (AlgoUploadApp.algoUploader != null)
                        AlgoPluginStore.InitAlgoChildParamsForUpload();
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }

            });

        }
        /// <summary>
        /// Brings algoDistribNames to one empty entry plus the distinct names from the server,
        /// then sorts the list. The empty string compares below any non-empty string, so the blank
        /// choice stays first.
        /// </summary>
        internal static void OnGetAlgoDistributions(IExtensible oRespParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    KeyFields objKeyFields = oRespParams as KeyFields;
                    if (objKeyFields == null)
                        return;

                    // Only names no longer listed are removed: clearing the list would set the
                    // two-way selection of the Distribution choices to null.
                    foreach (string name in AlgoPluginStore.algoDistribNames.Where(n => n.Length > 0 && objKeyFields.Keys?.Contains(n) != true).ToList())
                        AlgoPluginStore.algoDistribNames.Remove(name);
                    if (!AlgoPluginStore.algoDistribNames.Contains(String.Empty))
                        AlgoPluginStore.algoDistribNames.Add(String.Empty);

                    if (objKeyFields != null)
                    {

                        if (objKeyFields.Keys?.Count > 0)
                        {
                            // Distinct drops duplicates, so the logged count can be lower than
                            // Keys.Count; for example, keys A, B, A log 2.
                            var distList = new List<String>(objKeyFields.Keys.Distinct());
                            foreach (string name in distList)
                            {
                                if (!AlgoPluginStore.algoDistribNames.Contains(name))
                                    AlgoPluginStore.algoDistribNames.Add(name);
                            }
                            AlgoPluginStore.uftactions.AddLog("Number of Algo Distributions : " + distList.Count.ToString(), string.Empty, LogMsgType.INFO);
                        }
                    }

                    AlgoDataHelper.Sort(AlgoPluginStore.algoDistribNames, (a, b) =>
                    {
                        return a.CompareTo(b);
                    });
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }


            });

        }
        /// <summary>
        /// Replaces mandExchWithId with the pipe-separated entries of the config string, so Data
        /// "A|B" gives the entries A and B. A null or blank Data returns before the clear, and the
        /// previous list is kept.
        /// </summary>
        internal static void OnGetAlgoConfig(IExtensible oRespParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    ConfigData objConfigData = oRespParams as ConfigData;
                    if (objConfigData == null || string.IsNullOrWhiteSpace(objConfigData.Data))
                        return;

                    AlgoPluginStore.algoEditor.vModel.mandExchWithId.Clear();
                    String[] nameSpaceArr = objConfigData.Data.Split('|');

                    if (nameSpaceArr == null || nameSpaceArr.Length == 0)
                        return;

                    AlgoPluginStore.algoEditor.vModel.mandExchWithId.AddRange(nameSpaceArr);
                    AlgoPluginStore.uftactions.AddLog("Algo Config retrieved", string.Empty, ApiConstants.LogMsgType.INFO);
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }

            });
        }
        /// <summary>
        /// Response is cast outside the dispatcher call and captured by the lambda. IndexNames and
        /// IndexTokens are parallel lists read at the same position. An exception on one item is
        /// shown and the loop moves on to the next one.
        /// </summary>
        internal static void OnGetIndexList(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Indexdata objIndexData = Response as Indexdata;

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp && objIndexData != null)
                {
                    for (int i = 0; i < objIndexData.IndexNames.Count; i++)
                    {
                        try
                        {
                            // The key is ExchSeg|token, so segment X and token 5 give X|5. A key
                            // already in indexMap is skipped, which keeps indexList and indexMap
                            // in step and means repeated replies add nothing.
                            string indexKey = objIndexData.ExchSeg + "|" + objIndexData.IndexTokens[i];
                            if (!AlgoPluginStore.indexMap.ContainsKey(indexKey))
                            {
                                AlgoPluginStore.indexList.Add(objIndexData.IndexNames[i]);
                                AlgoPluginStore.indexMap.Add(indexKey, new IndexItem(objIndexData.ExchSeg, objIndexData.IndexTokens[i], objIndexData.IndexNames[i]));
                            }
                        }
                        catch (Exception Ex)
                        {
                            AlgoPluginStore.uftactions.NPlugShow_DebugMessage(Ex);
                        }

                    }

                }
            });
        }
        /// <summary>
        /// Shows a toast on success and on rejection. The rejection text comes from RejReason when
        /// the server supplied one, otherwise a generic message.
        /// </summary>
        internal static void OnCreateDistribution(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    GenAck objAckData = Response as GenAck;
                    if (objAckData == null)
                        return;

                    // Only the exact, case-sensitive string OK counts as success; any other status
                    // goes to the rejection branch.
                    if (objAckData.ReqStatus == "OK")
                    {
                        AlgoPluginStore.uftactions.ShowToastMessage("Distribution Updated");

                        /* Since we need to get the correct dateTime tagged, we need to send request again to get correct time */
                        AlgoRequestHndler.GetDistributionNames();
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(objAckData.RejReason))
                        {
                            AlgoPluginStore.uftactions.ShowToastMessage(objAckData.RejReason, 3);
                        }
                        else
                            AlgoPluginStore.uftactions.ShowToastMessage("Failed to create Distribution", 3);

                    }
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }



            });
        }
        /// <summary>
        /// Replaces the scrip group choices in the edit-distribution window with the distinct names
        /// received. A valid reply with no keys leaves the list empty.
        /// </summary>
        internal static void OnGetScripGrps(IExtensible oRespParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    KeyFields objKeyFields = oRespParams as KeyFields;
                    if (objKeyFields == null)
                        return;

                    AlgoPluginStore.editDistributionWin.vModel.srcScripGrps.Clear();

                    if (objKeyFields != null)
                    {
                        if (objKeyFields.Keys?.Count > 0)
                        {
                            var distList = new List<String>(objKeyFields.Keys.Distinct());
                            foreach (string name in distList)
                            {
                                AlgoPluginStore.editDistributionWin.vModel.srcScripGrps.Add(name);
                            }

                            AlgoPluginStore.uftactions.AddLog("Distribution ScripGroups retrieved", string.Empty, ApiConstants.LogMsgType.INFO);
                        }
                    }
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }


            });
        }
        /// <summary>
        /// Each non-final reply carries one AlgoDefinition. It is added to or updated in the store,
        /// then logged with its display name and execution type.
        /// </summary>
        public static void OnGetAlgoInfo(IExtensible oRespParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    AlgoDefinition oAlgoDef = oRespParams as AlgoDefinition;
                    if (oAlgoDef == null)
                        return;

                    AlgoPluginStore.AddUpdateAlgoDef(oAlgoDef);
                    string output = AlgoPluginStore.GetDisplayAlgoName(oAlgoDef.AlgoName) + " : " + AlgoDataHelper.ToExecutionType(oAlgoDef.AlgoVariant);

                    AlgoPluginStore.uftactions.AddLog("Algo '" + output + "' info retrieved", string.Empty, ApiConstants.LogMsgType.INFO);
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }


            });
        }
        /// <summary>
        /// Acts only at end of response. EchoBack is decoded as ASCII into the algorithm name. The
        /// name is added to the available list, and its definition requested, only when
        /// CheckForErrCode returns true for Payload.
        /// </summary>
        public static void OnAddModAlgo(IExtensible oRespParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsEndofResp)
                {
                    if (EchoBack != null)
                    {
                        var algoName = Encoding.ASCII.GetString(EchoBack);
                        if (String.IsNullOrEmpty(algoName))
                            return;
                        if (!AlgoDataHelper.CheckForErrCode(Payload))
                            return;

                        var algoNames = new List<string>();
                        algoNames.Add(algoName);

                        /* Set IsNew to false for the new Algo Name */
                        AlgoPluginStore.AddToAvailAlgoList(algoNames, false);
                        // Requests the definition for this one algorithm name only.
                        AlgoRequestHndler.GetAlgoInfo(algoName, String.Empty, false);
                        AlgoPluginStore.uftactions.AddLog("Algo List Updated", String.Empty, LogMsgType.INFO);
                    }
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }

            });
        }
        /// <summary>
        /// Deserializes BasketOrderAck from Payload instead of using oRespParams, and reports only
        /// rejections; an accepted ack produces no message.
        /// </summary>
        public static void OnPlaceModifyBLU(IExtensible oRespParams, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    var orderResp = ApiUtils.ProtoDeSerializer<BasketOrderAck>(Payload);
                    if (orderResp == null)
                        return;

                    // ShouldSerializeRejReason is the protobuf-net presence check, so a reason is
                    // shown only when the field was set and is non-empty.
                    if(orderResp.ShouldSerializeRejReason() && !String.IsNullOrEmpty(orderResp.RejReason))
                    {
                        // The id shown is basket, line and sub-line joined with dashes, for
                        // example 12-3-1.
                        var orderId = String.Format("{0}-{1}-{2}", orderResp.BasketOrderId, orderResp.LineOrderId, orderResp.SubLineOrderId);
                        AlgoPluginStore.uftactions.ShowToastMessage(orderId + "\n" + orderResp.RejReason, 3);
                        AlgoPluginStore.uftactions.AddLog(orderId + ": " + orderResp.RejReason, string.Empty, LogMsgType.ERROR);
                    }
                 }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }

            });
        }
        internal static void OnGetAlgoExeList(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    // The status is read from Payload through ApiUtils.ProtoDeSerializer, not from
                    // Response, and the handler returns when either order id list is absent.
                    AlgoExecutorStatus algoExeStatus = ApiUtils.ProtoDeSerializer<AlgoExecutorStatus>(Payload);
                    if (algoExeStatus == null)
                        return;

                    if (algoExeStatus.BasketOrderIds == null || algoExeStatus.LineOrderIds == null)
                        return;
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }

            });
        }
        /// <summary>
        /// Chooses the status text shown for the loaded algorithm. With no AlgoStatus, MsgFlag is
        /// translated if it is present, and "-" is shown otherwise. TAN:Active and TAN:Paused are
        /// replaced by the translated MsgFlag. Any other status string is shown as sent.
        /// </summary>
        internal static void OnGetAlgoExeStatus(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    AlgoExecutor objAlgoExe = Response as AlgoExecutor;
                    if (objAlgoExe == null)
                        return;

                    if (string.IsNullOrWhiteSpace(objAlgoExe.AlgoStatus))
                    {
                        if (objAlgoExe.ShouldSerializeMsgFlag())
                            AlgoPluginStore.algoOrdEntry.vModel.loadedAlgoStatus = AlgoDataHelper.GetAlgoExeState(objAlgoExe.MsgFlag);
                        else
                            AlgoPluginStore.algoOrdEntry.vModel.loadedAlgoStatus = "-";
                    }
                    else
                    {
                        // Exact string matches; a status that differs only in case shows as sent.
                        if (objAlgoExe.AlgoStatus == "TAN:Active" || objAlgoExe.AlgoStatus == "TAN:Paused")
                        {
                            /* Show detailed error in tan */
                            AlgoPluginStore.algoOrdEntry.vModel.loadedAlgoStatus = AlgoDataHelper.GetAlgoExeState(objAlgoExe.MsgFlag);
                        }
                        else
                        {
                            AlgoPluginStore.algoOrdEntry.vModel.loadedAlgoStatus = objAlgoExe.AlgoStatus;
                        }
                    }

                    AlgoPluginStore.uftactions.AddLog("Algo status retrieved", string.Empty, LogMsgType.INFO);
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }

            });
        }
        internal static void OnGetBLUAlgoInfo(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    AlgoExecutor objAlgoExe = Response as AlgoExecutor;
                    if (objAlgoExe == null)
                        return;

                    // Passes the whole executor record to the order-entry view model.
                    AlgoPluginStore.algoOrdEntryVm.UpdateReadOnlyInfo(objAlgoExe);
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                }

            });
        }
        /// <summary>
        /// Each non-final reply stores one algorithm's defaults with false as the second argument,
        /// while pushed updates in OnAlgoDefValuesUpdates pass true. The completion log is written
        /// at end of response whatever CheckForErrCode returns.
        /// </summary>
        internal static void OnGetAllAlgoDefValues(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    Algodetails objAlgoDetails = (Response as Algodetails);
                    if (objAlgoDetails == null)
                        return;
                    AlgoPluginStore.AddUpdateToDefValuesMap(objAlgoDetails,false);
                }
                else
                {
                    AlgoDataHelper.CheckForErrCode(Payload);
                    AlgoPluginStore.uftactions.AddLog("Algo Default values info retrieved", string.Empty, ApiConstants.LogMsgType.INFO);
                }

            });
        }
        /// <summary>
        /// Subscription push handler with no end-of-response flag, so every valid Algodetails is
        /// applied straight away.
        /// </summary>
        internal static void OnAlgoDefValuesUpdates(IExtensible Publish, string[] sSubScriptionKey)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Algodetails objAlgoDetails = (Publish as Algodetails);
                if (objAlgoDetails == null)
                    return;
                AlgoPluginStore.AddUpdateToDefValuesMap(objAlgoDetails, true);

            });
        }
        /// <summary>
        /// Each non-final reply adds one VwapData row to distributionWin. At end of response the
        /// window finishes its list and is opened only if a distribution is set; otherwise a toast
        /// reports that none was found.
        /// </summary>
        internal static void OnGetVwapInfo(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsEndofResp)
                {
                    AlgoPluginStore.distributionWin.EndOfResp();
                    if (AlgoPluginStore.distributionWin.IsDistributionSet())
                    {
                        AlgoPluginStore.uftactions.InvokeWindow(AlgoPluginStore.distributionWin, false);
                    }
                    else
                    {
                        AlgoPluginStore.uftactions.ShowToastMessage("Distribution Info not found", 3);
                    }
                }
                else
                {
                    VwapData vwapData = Response as VwapData;
                    if (vwapData == null)
                        return;
                    AlgoPluginStore.distributionWin.AddToDistributionList(vwapData);
                }

            });
        }


    }
}
