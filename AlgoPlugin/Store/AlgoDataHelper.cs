/*
 * Turns the user input on an algo entry form into protobuf algo executor messages, and loads saved
 * executor data and default settings back into that form. ValidateUserInput and its helpers check
 * an AlgoItemData against an algo definition. FillExecutionParam and FillChildParams, or
 * FillExtExecutionParam for external algos, then build the message, converting prices with
 * ConvertRupeesToPaisa and quantities with GetActualQty. The reverse path runs
 * AlgoBsktOrdInfoToAlgoItemData for the basket line, then CopyExeProtoItemData, which applies
 * defaults first and saved executor values after them. Both directions read the definition's
 * comma-separated FieldSet, whose entry at each OMSAlgoParams index is "0" (not included), "1"
 * (required), "2" (shown but disabled) or "3" (optional). A static list of watched scrips is
 * shared across calls until ClearWatchers releases it; code-to-label converters, time helpers and
 * a CSV template export complete the class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace AlgoPlugin.Store
{
    /// <summary>
    /// Stateless apart from watchScrips; every member is static, so callers share one helper for
    /// all entry windows and upload paths.
    /// </summary>
    public static class AlgoDataHelper
    {
        /// <summary>
        /// Scrips registered for live quotes by AlgoBsktOrdInfoToAlgoItemData; ClearWatchers
        /// unregisters each one and empties the list, so the two calls must be paired.
        /// </summary>
        static List<NorenPlugin.ScripData> watchScrips = new List<NorenPlugin.ScripData>();

        /// <summary>
        /// A zero delay runs the action at once on the caller's thread. Any other value starts a
        /// task that sleeps that many milliseconds and then queues the action on the WPF
        /// dispatcher, so it always runs on the UI thread. The delegate returns true in both cases;
        /// e.g. 300 queues the action roughly 300 ms later and returns at once.
        /// </summary>
        public static Func<int, Action, bool> ExecuteWithDelay = (iDelay, DelayedAction) =>
        {
            if (iDelay == 0)
                DelayedAction();
            else
                Task.Factory.StartNew(() =>
                {
                    // The sleep blocks a thread-pool thread rather than the UI thread, so the
                    // window stays responsive during the wait.
                    Thread.Sleep(iDelay);
                    // InvokeAsync is needed because the delayed action may touch WPF controls,
                    // which only the dispatcher thread may change.
                    Application.Current.Dispatcher.InvokeAsync(DelayedAction);
                    return;
                });
            return true;
        };


        /// <summary>
        /// Applies one FieldSet flag to a control. "0" collapses it and returns 0, "2" shows it
        /// disabled, any other value shows it enabled, and the last two return 1. An index past the
        /// end of the array counts as "0". Callers can sum the results to count visible parameters;
        /// e.g. with flags {"1","0","2"} index 2 gives visible, disabled and 1, while index 5 gives
        /// collapsed and 0.
        /// </summary>
        public static int ShowHideParam(string[] strFields, int iIndex, UIElement uIElement)
        {
            // Bounds check first, so a FieldSet shorter than the OMSAlgoParams range quietly hides
            // the extra controls instead of throwing.
            if (iIndex <= strFields.Length - 1)
            {
                string strVal = strFields[iIndex];

                if (strVal == AlgoConstant.INT_NOT_REQUIRED)
                {
                    uIElement.Visibility = Visibility.Collapsed;
                    return 0;
                }
                else if (strVal == AlgoConstant.INT_FIXEDVALUE)
                {
                    uIElement.Visibility = Visibility.Visible;
                    uIElement.IsEnabled = false;
                    return 1;
                }
                else
                {
                    uIElement.Visibility = Visibility.Visible;
                    uIElement.IsEnabled = true;
                    return 1;
                }
            }

            uIElement.Visibility = Visibility.Collapsed;
            return 0;
        }

        /// <summary>
        /// Always re-enables the control, even when hiding it, which undoes a disabled state left
        /// by ShowHideParam's "2" case.
        /// </summary>
        public static void ShowControl(UIElement uIElement, bool bShow = false)
        {
            uIElement.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
            uIElement.IsEnabled = true;
        }

        /// <summary>
        /// Marks or unmarks a label as mandatory. Adding is idempotent because a trailing star is
        /// never doubled; removing strips every star in the text, not just the last one.
        /// </summary>
        public static void AddRemoveStar(System.Windows.Controls.Label textBlock, bool bAdd)
        {
            if (textBlock == null)
                return;

            if (bAdd)
            {
                if (!textBlock.Content.ToString().EndsWith("*"))
                    textBlock.Content = textBlock.Content?.ToString() + "*";
            }
            else
            {
                textBlock.Content = textBlock.Content.ToString().Replace("*", "");
            }
        }

        /// <summary>
        /// Prepares a time editor from the field's FieldSet flag. "1" (required) prefills the
        /// current time, "3" (optional) blanks it and shows an "Optional" placeholder, and "0"
        /// clears it fully. "2", other values and an index past the array leave the control
        /// untouched.
        /// </summary>
        internal static void HighLightTimeCtrl(string[] strFields, int iIndex, DevExpress.Xpf.Editors.DateEdit timeCtrl)
        {
            if (iIndex > strFields.Length - 1)
                return;

            if (strFields[iIndex] == AlgoConstant.INT_REQUIRED)
            {
                timeCtrl.DateTime = DateTime.Now;
                timeCtrl.NullText = string.Empty;
            }
            else if(strFields[iIndex] == AlgoConstant.INT_OPTIONAL)
            {
                timeCtrl.NullText = "Optional";
                // Resetting DateTime and then setting EditValue to an empty string leaves the
                // editor with no value, so the placeholder text is what the user sees.
                timeCtrl.DateTime = new DateTime();
                timeCtrl.EditValue = string.Empty;
            }
            else if (strFields[iIndex] == AlgoConstant.INT_NOT_REQUIRED)
            {
                timeCtrl.DateTime = new DateTime();
                timeCtrl.EditValue = string.Empty;
                // Clear is called on top of the value resets so an excluded field carries no stale
                // time into later reads of the control.
                timeCtrl.Clear();
                timeCtrl.NullText = string.Empty;
            }
        }


        #region Send Executor & Child OMS User Input

        /// <summary>
        /// Builds the executor message for one basket, line or sub-line order. The header (ids,
        /// venue, token, user, side, total quantity) comes from the basket info and the item;
        /// FillChildParams then adds the algo-specific parameters. Returns null for null inputs,
        /// for a SOR scrip that cannot be resolved, or when FillChildParams fails, so callers send
        /// nothing partial.
        /// </summary>
        public static OmsProtos.AlgoExecutor FillExecutionParam(AlgoItemData itemData, NorenPlugin.AlgoBasketOrderInfo bluInfo, string errPrefix = "", bool bIsUpload = false)
        {
            if (itemData == null || bluInfo == null)
                return null;

            // An item without its own algo name falls back to the entry view model's current
            // selection; the null-conditional keeps a missing view model from throwing here.
            var strUIAlgoName = string.IsNullOrEmpty(itemData.AlgoName) ? AlgoPluginStore.algoOrdEntryVm?.selectedAlgoName : itemData.AlgoName;
            var scripData = bluInfo.scripInfo;

            OmsProtos.AlgoExecutor algoExe = new OmsProtos.AlgoExecutor();
            // The name sent depends on both the UI name and the chosen execution type, so changing
            // the type can change the algo name on the wire.
            algoExe.AlgoName = AlgoPluginStore.GetActualAlgoName(strUIAlgoName, itemData.selectedExeType);
            // The variant comes from the item's execution type as GetExeType reports it.
            algoExe.AlgoVariant = itemData.GetExeType();
            algoExe.BasketOrderId = NorenPlugin.GeneralConvertor.ConvertStringToUlong(bluInfo.BasketId);
            // Line and sub-line ids are assigned only when they parse to a positive number, so a
            // basket-level order leaves both unset in the message.
            if (NorenPlugin.GeneralConvertor.GetLongValue(bluInfo.LineId) > 0)
                algoExe.LineOrderId = NorenPlugin.GeneralConvertor.ConvertStringToUlong(bluInfo.LineId);
            if (NorenPlugin.GeneralConvertor.GetLongValue(bluInfo.SubLineId) > 0)
                algoExe.SubLineOrderId = NorenPlugin.GeneralConvertor.ConvertStringToUlong(bluInfo.SubLineId);
            algoExe.Segment = scripData.Segment;
            // SOR lines (exchange "BOTH" or "ANY") have two cases. A SOR venue sends the unique
            // key and symbol name with venue "BOTH". A named venue looks up the per-exchange scrip
            // so the real exchange token and trading symbol are sent.
            if (Is_SOR_BLU(bluInfo.Exchange))
            {
                if (Is_SOR_BLU(itemData.selectedExeVenue))
                {
                    // The market exchange picked on the form is sent as ExchSeg here, and venue
                    // "BOTH" lets either exchange execute.
                    algoExe.ExchSeg = itemData.selectedMktExch;//ANY
                    algoExe.ExecVenue = "BOTH";
                    algoExe.Token = scripData.UniqueKey;
                    algoExe.TradingSymbol = scripData.SymbolName;
                }
                else
                {
                    // An empty lookup aborts the whole message with a logged error, because no
                    // exchange token can be sent.
                    var lstScripData = AlgoPluginStore.uftactions.GetScripInfoFrmUniqueKey(scripData.UniqueKey);
                    if (lstScripData == null || lstScripData.Count == 0)
                    {
                        AlgoPluginStore.uftactions.AddLog($"{scripData.UniqueKey}: SOR scripInfo not Found", string.Empty, NorenPlugin.ApiConstants.LogMsgType.Error);
                        return null;
                    }

                    // The first scrip is the fallback when none matches the venue; the loop keeps
                    // the last match, so with duplicates the later entry wins.
                    NorenPlugin.ScripData scripSOR = lstScripData[0];
                    foreach (var scripInfo in lstScripData)
                    {
                        if (scripInfo.Exchange == itemData.selectedExeVenue)
                            scripSOR = scripInfo;
                    }
                    
                    algoExe.ExchSeg = scripSOR.Exchange;
                    algoExe.ExecVenue = itemData.selectedExeVenue;
                    algoExe.Token = scripSOR.Token;
                    algoExe.TradingSymbol = scripSOR.TradingSymbol;
                }
            }
            else
            {
                // For a non-SOR line, the venue and segment are both the scrip's own exchange, and
                // the exchange token is sent as is.
                algoExe.ExchSeg = scripData.Exchange;
                algoExe.ExecVenue = scripData.Exchange;
                algoExe.Token = scripData.Token;
                algoExe.TradingSymbol = scripData.TradingSymbol;
            }
            
            // This is the only place ExecCondFlag is set; other option types leave it at its
            // default.
            if(scripData.OptionType == "DS")
                algoExe.ExecCondFlag = 1;// 1 is for DS

            // Uploads always take the user from the item. Interactive entry uses the item's user
            // only while the user selector is shown, otherwise the line's user, so a hidden
            // selector cannot redirect the order.
            if (bIsUpload)
                algoExe.UserId = itemData.selectedUser;
            else
                algoExe.UserId = AlgoPluginStore.algoOrdEntryVm.ShowUsrSel ? itemData.selectedUser : bluInfo.UserId;

            algoExe.AcctId = bluInfo.AcctId;
            algoExe.SrcUserId = bluInfo.SrcUserId;
            algoExe.CustFirm = bluInfo.CustFirm;
            // Every executor built here uses product "M"; no input can change it.
            algoExe.Product = "M";
            // The form quantity is in display units; GetActualQty converts it with the scrip (for
            // instance lots to units) before it is sent.
            algoExe.TotalOrdQty = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.OrdQty), scripData); //assign parent qty
            algoExe.MsgFlag = 0;
            // Any side other than exactly "BUY" is sent as "S".
            algoExe.TransType = bluInfo.TransType == "BUY" ? "B" : "S";
            // The definition is found by UI name regardless of variant; its FieldSet decides which
            // child parameters FillChildParams copies.
            var algoDef = AlgoPluginStore.GetAlgoDefinition_AnyVar(strUIAlgoName);
            
            // errPrefix is passed by reference so the time-parse messages raised inside carry the
            // caller's prefix.
            if (! FillChildParams(itemData, algoExe, scripData, algoDef, ref errPrefix))
                return null;

            return algoExe;
        }

        /// <summary>
        /// Copies each algo parameter from the item into the executor, but only where IsReqField
        /// agrees: the FieldSet flag is not "0" and the user entered a value. Blank optional inputs
        /// therefore stay unset in the message. Returns false for null inputs, a missing
        /// definition, or a start or end time that fails to convert; otherwise true.
        /// </summary>
        public static bool FillChildParams(AlgoItemData itemData, OmsProtos.AlgoExecutor algoExe, NorenPlugin.ScripData scripData, OmsProtos.AlgoDefinition algoDef, ref string errPrefix)
        {
            if (itemData == null || algoExe == null || scripData == null)
                return false;

            if (algoDef == null)
                return false;

            // FieldSet is a comma-separated list indexed by OMSAlgoParams; for example "1,0,3"
            // means parameter 0 is required, 1 is excluded and 2 is optional.
            var fieldSet = algoDef.FieldSet.Split(',');
            if (fieldSet == null || fieldSet.Length == 0)
                return false;


            #region PopulateChildParams

            // Price parameters go through ConvertRupeesToPaisa with the scrip, so the wire value
            // is in the unit the scrip's precision defines, not the typed rupee text.
            if(IsReqField(fieldSet, (int)OMSAlgoParams.BasePrice, itemData.BasePrice))
                algoExe.BasePrice = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.BasePrice, scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.ExposrPrice, itemData.ExposrPrice))
                algoExe.FixedPrice = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.ExposrPrice, scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.GetItDonePrice, itemData.GetItDonePrice))
                algoExe.GetItDonePrice = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.GetItDonePrice, scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.GetItDonePrice2, itemData.GetItDonePrice2))
                algoExe.GetItDonePrice2 = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.GetItDonePrice2, scripData);

            // PriceSpread and TriggerPrice are int fields in the message, hence the casts of the
            // converted long.
            if (IsReqField(fieldSet, (int)OMSAlgoParams.PriceSpread, itemData.PriceSpread))
                algoExe.PriceSpread = (int)NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.PriceSpread, scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.TriggerPrice, itemData.TriggerPrice))
                algoExe.TriggerPrice = (int)NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.TriggerPrice, scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.MaxOrdValue, itemData.MaxOrdValue))
                algoExe.MaxOrdValue = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.MaxOrdValue, scripData);

            // A configured default maximum value applies whenever the user left Max Value blank.
            // It bypasses the FieldSet check, so it is sent even for algos that exclude the field.
            if (itemData.defSetMaxOrdValue > 0 && string.IsNullOrWhiteSpace(itemData.MaxOrdValue))
                algoExe.MaxOrdValue = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.defSetMaxOrdValue, scripData);

            // The slice quantity is carried in QtyToFill; CopyExeProtoItemData maps QtyToFill back
            // to SliceQty.
            if (IsReqField(fieldSet, (int)OMSAlgoParams.SliceQty, itemData.SliceQty))
                algoExe.QtyToFill = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.SliceQty), scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.PauseOrdQty, itemData.PauseOrdQty))
                algoExe.PauseQty = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.PauseOrdQty), scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.LiquidQty, itemData.LiquidQty))
                algoExe.LiquidityQty = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.LiquidQty), scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.OffsetQty, itemData.OffsetQty))
                algoExe.OffsetQty = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.OffsetQty), scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.BlockOrdQty, itemData.BlockOrdQty))
                algoExe.BlockOrdQty = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.BlockOrdQty), scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.MaxBlockOrdQty, itemData.MaxBlockOrdQty))
                algoExe.MaxBlockOrdQty = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.MaxBlockOrdQty), scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.MaxOrdQty, itemData.MaxOrdQty))
                algoExe.MaxOrdQty = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.MaxOrdQty), scripData);

            // Initial participation and POV % (below) both write PovPerc; when both fields are
            // included and filled, the later POV % value is the one sent.
            if (IsReqField(fieldSet, (int)OMSAlgoParams.InitPov, itemData.InitPov))
                algoExe.PovPerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.InitPov);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.MaxPov, itemData.MaxPov))
                algoExe.MaxPov = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.MaxPov);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.MinPov, itemData.MinPov))
                algoExe.MinPov = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.MinPov);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.ModifyPartcPerc, itemData.ModifyPartcPerc))
                algoExe.ModifyPartcPerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ModifyPartcPerc);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.ModifyPartcPerc2, itemData.ModifyPartcPerc2))
                algoExe.ModifyPartcPerc2 = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ModifyPartcPerc2);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.PriceChangePerc, itemData.PriceChangePerc))
                algoExe.PriceChangePerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.PriceChangePerc);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.PriceChangePerc2, itemData.PriceChangePerc2))
                algoExe.PriceChangePerc2 = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.PriceChangePerc2);

            // Direction flags are stored inverted: an item value of true (UP, as UpDownToBool
            // defines it) sends PriceChangeDir false. CopyExeProtoItemData negates them again on
            // load, so the pair round-trips.
            if (IsReqField(fieldSet, (int)OMSAlgoParams.PriceUpDown, itemData.PriceUpDown))
                algoExe.PriceChangeDir = ! itemData.PriceUpDown.Value;

            if (IsReqField(fieldSet, (int)OMSAlgoParams.PriceUpDown2, itemData.PriceUpDown2))
                algoExe.PriceChangeDir2 = ! itemData.PriceUpDown2.Value;

            if (IsReqField(fieldSet, (int)OMSAlgoParams.ModifyUpDown, itemData.ModifyUpDown))
                algoExe.ModifyDir = !itemData.ModifyUpDown.Value;

            if (IsReqField(fieldSet, (int)OMSAlgoParams.ModifyUpDown2, itemData.ModifyUpDown2))
                algoExe.ModifyDir2 = !itemData.ModifyUpDown2.Value;

            if (IsReqField(fieldSet, (int)OMSAlgoParams.DiscQtyPerc, itemData.DiscQtyPerc))
                algoExe.DiscQtyPerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.DiscQtyPerc);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.PovPerc, itemData.PovPerc))
                algoExe.PovPerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.PovPerc);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.MaxPovPerc, itemData.MaxPovPerc))
                algoExe.MaxPovPerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.MaxPovPerc);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.GetItDonePricePartcPerc, itemData.GetItDonePricePartcPerc))
                algoExe.GetItDonePricePartcPerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.GetItDonePricePartcPerc);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.ThresholdPerc, itemData.ThresholdPerc))
                algoExe.ThresholdPerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ThresholdPerc);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.Distribution, itemData.Distribution))
                algoExe.Distribution = itemData.Distribution;

            //For HFT
            if (IsReqField(fieldSet, (int)OMSAlgoParams.MktType, itemData.selectedMktType))
                algoExe.MktType = NorenPlugin.GeneralConvertor.GetIntValue(GetLibUI_MKT_Type(itemData.selectedMktType, false, scripData));

            if (IsReqField(fieldSet, (int)OMSAlgoParams.ArrivalAlgoPov, itemData.ArrivalPerc))
                algoExe.ArrivalPricePerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ArrivalPerc);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.MinPovPerc, itemData.MinPovPerc))
                algoExe.MaxPovPerc = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.MinPovPerc);

            // The DiffOnMax slot carries the item's MaxPovPerc1 into MaxPovPerc2.
            if (IsReqField(fieldSet, (int)OMSAlgoParams.DiffOnMax, itemData.MaxPovPerc1))
                algoExe.MaxPovPerc2 = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.MaxPovPerc1);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.MaxPovPrice, itemData.MaxPovPrice))
                algoExe.MaxPovPrice = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.MaxPovPrice, scripData);

            if (IsReqField(fieldSet, (int)OMSAlgoParams.PausePrice, itemData.PausePrice))
                algoExe.PausePrice = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.PausePrice, scripData);

            // The index name is resolved to exchange and token through the index map; an unknown
            // name leaves both fields unset, and Validate_Relational reports it as invalid
            // beforehand.
            if (IsReqField(fieldSet, (int)OMSAlgoParams.IndexName, itemData.IndexName))
            {
                if (GetIndexExchToken(itemData.IndexName, out string strIndexExch, out string strIndexToken))
                {
                    algoExe.IndexExchSeg = strIndexExch;
                    algoExe.IndexToken = strIndexToken;
                }
            }

            if (IsReqField(fieldSet, (int)OMSAlgoParams.IndexPrice, itemData.IndexPrice))
                algoExe.IndexPrice = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.IndexPrice, scripData);

            // The index direction is sent only when both the index token and the index price were
            // set above, and it overwrites the PriceChangeDir written earlier from PriceUpDown.
            if (algoExe.ShouldSerializeIndexToken() && algoExe.ShouldSerializeIndexPrice() &&IsReqField(fieldSet, (int)OMSAlgoParams.IndexUpDown, itemData.IndexUpDown))
                algoExe.PriceChangeDir = !itemData.IndexUpDown.Value;

            // Each of the three price bands is added only when both its low and high are filled;
            // its percent may be blank. Bands are appended in order, and CopyExeProtoItemData maps
            // them back by position, so a skipped band 1 reloads as band 1 with band 2's values.
            if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PriceBand))
            {
                if (!string.IsNullOrEmpty(itemData.FrmPrice1) && !string.IsNullOrEmpty(itemData.ToPrice1))
                {
                    OmsProtos.AlgoPriceRange priceRange1 = new OmsProtos.AlgoPriceRange();
                    // Band limits use the same price conversion as the scalar prices, while the
                    // percent is sent as typed.
                    priceRange1.Low = (NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.FrmPrice1, scripData));
                    priceRange1.High = (NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.ToPrice1, scripData));
                    priceRange1.Perc = (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.Perc1));
                    algoExe.PriceBands.Add(priceRange1);
                }

                if (!string.IsNullOrEmpty(itemData.FrmPrice2) && !string.IsNullOrEmpty(itemData.ToPrice2))
                {
                    OmsProtos.AlgoPriceRange priceRange2 = new OmsProtos.AlgoPriceRange();
                    priceRange2.Low = (NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.FrmPrice2, scripData));
                    priceRange2.High = (NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.ToPrice2, scripData));
                    priceRange2.Perc = (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.Perc2));
                    algoExe.PriceBands.Add(priceRange2);
                }

                if (!string.IsNullOrEmpty(itemData.FrmPrice3) && !string.IsNullOrEmpty(itemData.ToPrice3))
                {
                    OmsProtos.AlgoPriceRange priceRange3 = new OmsProtos.AlgoPriceRange();
                    priceRange3.Low = (NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.FrmPrice3, scripData));
                    priceRange3.High = (NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.ToPrice3, scripData));
                    priceRange3.Perc = (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.Perc3));
                    algoExe.PriceBands.Add(priceRange3);
                }
            }

            // Only the time of day entered is used: the date is moved to today, the cast to
            // DateTimeOffset applies the local offset, and the result is sent as Unix seconds. For
            // example 14:00:00 becomes today's 14:00 local time.
            try
            {
                if (IsReqField(fieldSet, (int)OMSAlgoParams.StartTime, itemData.StartTime))
                {
                    var tempTime = itemData.StartTime;
                    UpdateDateToToday(ref tempTime);
                    algoExe.StartTime = (ulong)((DateTimeOffset)tempTime).ToUnixTimeSeconds();
                }

                if (IsReqField(fieldSet, (int)OMSAlgoParams.EndTime, itemData.EndTime))
                {
                    var tempTime = itemData.EndTime;
                    UpdateDateToToday(ref tempTime);
                    algoExe.EndTime = (ulong)((DateTimeOffset)tempTime).ToUnixTimeSeconds();
                }
            }
            catch (Exception ex)
            {
                // The toast names the two accepted formats; returning false makes
                // FillExecutionParam return null, so no order goes out with a bad time.
                AlgoPluginStore.uftactions.ShowToastMessage(errPrefix + "Please Enter Valid Start/End Time" + AlgoConstant.TIME_ERRMSG, 3);
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
                AlgoPluginStore.uftactions.AddLog(errPrefix + "Failed to parse Time", string.Empty, NorenPlugin.ApiConstants.LogMsgType.Error);
                return false;
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Parses a time typed on the form, trying the 12-hour form with a trailing ":AM" or ":PM"
        /// first and then the 24-hour form. For example "02:30:00:PM" and "14:30:00" both give
        /// 14:30 on today's date, since ParseExact fills in the current date. Blank or unparsable
        /// input returns dtHolder unchanged, which lets callers keep their previous value.
        /// </summary>
        internal static DateTime GetTime(string strIn, DateTime dtHolder)
        {
            if (string.IsNullOrWhiteSpace(strIn))
                return dtHolder;

            bool fExit = false;

            try
            {
                dtHolder = DateTime.ParseExact(strIn, AlgoConstant.STD_TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
                return dtHolder;
            }
            catch (Exception)
            {
                fExit = true;
            }
            if (fExit)
            {
                fExit = false;
                try
                {
                    dtHolder = DateTime.ParseExact(strIn, AlgoConstant.STD_24HR_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
                    return dtHolder;
                }
                catch (Exception)
                {
                    fExit = true;
                }
            }

            return dtHolder;
        }

        /// <summary>
        /// Keeps the time of day and replaces the date with today; e.g. a value of 1 Jan 1970
        /// 09:15:00 becomes today at 09:15:00. The result has an unspecified kind.
        /// </summary>
        private static void UpdateDateToToday(ref DateTime dTime)
        {
            dTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day) + dTime.TimeOfDay;
        }

        /// <summary>
        /// If the time of day has already passed, replaces it with the current time cut to the
        /// whole minute plus iMin minutes; otherwise returns it unchanged. For example, at 10:07:42
        /// with iMin 5 a past time becomes 10:12:00.
        /// </summary>
        private static DateTime IfElapsedResetToCurTime(DateTime dtTime, int iMin)
        {
            if (IsTimeElapsed(dtTime))
            {
                dtTime = DateTime.Now;
                dtTime = new DateTime(dtTime.Year, dtTime.Month,dtTime.Day, dtTime.Hour, dtTime.Minute, 0).AddMinutes(iMin);
            }
            return dtTime;
        }

        #endregion

        #region  Ext

        /// <summary>
        /// Builds the executor message for an external algo. The header is filled much as in
        /// FillExecutionParam, plus tick size, lot size, price and quantity to fill. Each entered
        /// field in the item's extAlgoInfo then becomes a key/value pair. Returns null for null
        /// inputs, a missing extAlgoInfo, an empty field marked AlwaysPresent, or an unparsable
        /// time.
        /// </summary>
        public static OmsProtos.teaAlgoExecutor FillExtExecutionParam(AlgoItemData itemData, NorenPlugin.AlgoBasketOrderInfo bluInfo, string errPrefix = "")
        {
            if (itemData == null || bluInfo == null)
                return null;

            var scripData = bluInfo.scripInfo;

            OmsProtos.teaAlgoExecutor algoExe = new OmsProtos.teaAlgoExecutor();
            // Unlike FillExecutionParam, the name always comes from the entry view model and is
            // not mapped through GetActualAlgoName.
            algoExe.AlgoName = AlgoPluginStore.algoOrdEntryVm.selectedAlgoName;
            algoExe.AlgoVariant = itemData.GetExeType();
            // The "ext" source marks the message as an external algo.
            algoExe.AlgoSource = AlgoConstant.MY_ALGO_SRC_EXT;            
            algoExe.BasketOrderId = NorenPlugin.GeneralConvertor.ConvertStringToUlong(bluInfo.BasketId);
            if (NorenPlugin.GeneralConvertor.GetLongValue(bluInfo.LineId) > 0)
                algoExe.LineOrderId = NorenPlugin.GeneralConvertor.ConvertStringToUlong(bluInfo.LineId);
            if (NorenPlugin.GeneralConvertor.GetLongValue(bluInfo.SubLineId) > 0)
                algoExe.SubLineOrderId = NorenPlugin.GeneralConvertor.ConvertStringToUlong(bluInfo.SubLineId);

            algoExe.Segment = scripData.Segment;
            if(Is_SOR_BLU(bluInfo.Exchange))
            {
                // SOR lines always go out with segment "ANY" and the unique key, whatever venue
                // was picked; only ExecVenue reflects the choice, with SOR venues becoming "BOTH".
                algoExe.ExchSeg = "ANY"; //SOR is supported only for ANY
                algoExe.ExecVenue = Is_SOR_BLU(itemData.selectedExeVenue)? "BOTH" : itemData.selectedExeVenue;
                algoExe.Token = scripData.UniqueKey;
                algoExe.TradingSymbol = scripData.SymbolName;
            }
            else
            {
                algoExe.ExchSeg = scripData.Exchange;
                algoExe.ExecVenue = scripData.Exchange;
                algoExe.Token = scripData.Token;
                algoExe.TradingSymbol = scripData.TradingSymbol;
            }
            
            algoExe.AcctId = bluInfo.AcctId;
            // The user is always the line's user here; the item's selected user is not consulted.
            algoExe.UserId = bluInfo.UserId;
            algoExe.SrcUserId = bluInfo.SrcUserId;
            algoExe.CustFirm = bluInfo.CustFirm;
            algoExe.Product = "M";
            algoExe.TotalOrdQty = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.OrdQty), scripData); //assign parent qty
            // The tick size is converted like a price and cast to int for the message.
            algoExe.TickSize = (int)NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(scripData.TickSize, scripData);
            algoExe.LotSize = scripData.LotSize;
            algoExe.MsgFlag = 0;
            algoExe.TransType = bluInfo.TransType == "BUY" ? "B" : "S";
            // The soft price becomes the price to fill, and QtyToFill repeats the full converted
            // order quantity.
            algoExe.PriceToFill = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(itemData.SoftPrice, scripData);
            algoExe.QtyToFill = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(itemData.OrdQty), scripData);

            var extAlgoInfo = itemData.extAlgoInfo;

            if (extAlgoInfo == null)
                return null;

            // Blank fields are skipped unless marked AlwaysPresent, which aborts the whole
            // message. Price and quantity values are converted like the fixed fields, with commas
            // stripped. Times become Unix seconds on today's date, and any other type is passed
            // through verbatim.
            foreach (var exField in extAlgoInfo)
            {
                if (string.IsNullOrWhiteSpace(exField.fieldValue))
                {
                    if(exField.fieldType == AlgoConstant.extFieldType.AlwaysPresent)
                    {
                        AlgoPluginStore.uftactions.AddLog(errPrefix + " Required Field : " + exField.fieldName + " not Set!", string.Empty, NorenPlugin.ApiConstants.LogMsgType.Error);
                        return null;
                    }

                    continue;
                }

                OmsProtos.Pairs pairs = new OmsProtos.Pairs();
                // The field name is the key the external algo reads, so renaming a field in
                // extAlgoInfo changes the protocol key.
                pairs.Key = exField.fieldName;
                
                if (exField.fieldDataType == AlgoConstant.extFieldDataType.Price)
                {
                    var strActPrice = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(exField.fieldValue, scripData).ToString();
                    pairs.Value = strActPrice.Replace(",", "");
                }
                else if (exField.fieldDataType == AlgoConstant.extFieldDataType.Qty)
                {
                    var strActQty = NorenPlugin.GeneralConvertor.GetActualQty(NorenPlugin.GeneralConvertor.GetLongValue(exField.fieldValue), scripData).ToString();
                    pairs.Value = strActQty.Replace(",", "");
                }
                else if (exField.fieldDataType == AlgoConstant.extFieldDataType.Time)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(exField.fieldValue))
                        {
                            // GetDateTimeFromStr throws when neither time format matches; the
                            // catch below turns that into a toast and a null result.
                            var dtTime = (DateTime)AlgoDataHelper.GetDateTimeFromStr(exField.fieldValue);
                            var strTime = ((DateTimeOffset)dtTime).ToUnixTimeSeconds().ToString();
                            pairs.Value = strTime.Replace(",", "");
                        }
                    }
                    catch (Exception ex)
                    {
                        AlgoPluginStore.uftactions.ShowToastMessage(errPrefix + "Please Enter Valid " + exField.fieldName + " Time" + AlgoConstant.TIME_ERRMSG, 3);
                        AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
                        AlgoPluginStore.uftactions.AddLog(errPrefix + "Failed to parse Time", string.Empty, NorenPlugin.ApiConstants.LogMsgType.Error);
                        return null;
                    }
                }
                else
                {
                    pairs.Value = exField.fieldValue;
                }

                algoExe.Pairs.Add(pairs);
            }

            return algoExe;
        }

        #endregion

        #region GetAlgoDataFromBasketInfo

        /// <summary>
        /// Fills the entry form's item from a basket, line or sub-line order. It sets venue
        /// visibility and symbol, builds a short BLU id, copies quantities and prices, and picks
        /// the target user according to entry mode and upload data. Finally it registers a
        /// live-quote watch for the scrip. Null arguments leave the item untouched.
        /// </summary>
        public static void AlgoBsktOrdInfoToAlgoItemData(AlgoItemData itemData, NorenPlugin.AlgoBasketOrderInfo basketOrder)
        {
            if (itemData == null || basketOrder == null)
                return;

            string strBLUId;

            // For a SOR line the venue picker is shown and the symbol is the unique key. The venue
            // comes from a running executor, or else from the APLUG_DEFVEN setting with default
            // "ANY". A non-SOR line hides the picker and uses its exchange as the venue only for
            // NSE or BSE.
            var strLineExch = basketOrder.scripInfo?.Exchange;
            if(Is_SOR_BLU(basketOrder.Exchange))
            {
                itemData.ShowExeVenue = true;
                itemData.TrdSymOrUKey = basketOrder.scripInfo?.UniqueKey;
                if(basketOrder.AlgoExeInfo != null && !string.IsNullOrEmpty(basketOrder.AlgoExeInfo.ExecVenue))
                    itemData.selectedExeVenue = AlgoDataHelper.ExeVenue_UI_Format(basketOrder.AlgoExeInfo.ExecVenue);
                else
                    itemData.selectedExeVenue = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_VENUE, "ANY");
            }
            else
            {
                itemData.ShowExeVenue = false;
                itemData.TrdSymOrUKey = basketOrder.scripInfo?.TradingSymbol;

                if (strLineExch == "NSE" || strLineExch == "BSE")
                    itemData.selectedExeVenue = strLineExch;
                else
                    itemData.selectedExeVenue = string.Empty;
            }

            //BLU Id
            if (!string.IsNullOrEmpty(basketOrder.BasketId) && basketOrder.BasketId != "0")
            {
                strBLUId = basketOrder.BasketId;
                if (basketOrder.BasketId.Length > 8)
                    strBLUId = basketOrder.BasketId.Remove(0, 8);

                if(basketOrder.bluType == NorenPlugin.ApiConstants.BluType.BasketLine)
                    strBLUId += "-" + basketOrder.LineId;

                if (basketOrder.bluType == NorenPlugin.ApiConstants.BluType.BasketSubLine)
                    strBLUId += "-" + basketOrder.LineId + "-" + basketOrder.SubLineId;

                itemData.BLU_Id = strBLUId;
            }

            itemData.curBluInfo = basketOrder;
            // The quantity is the running executor's total in display units, or else the
            // unallocated quantity; see GetOrdQty.
            itemData.OrdQty = GetOrdQty(basketOrder, basketOrder.scripInfo).ToString();
            itemData.AlgoPrice = GetAlgoPrice(basketOrder, basketOrder.scripInfo);
            // GetValidSoftPrice blanks zero or out-of-range soft prices, so "0" arrives on the
            // form as an empty field.
            itemData.SoftPrice = GetValidSoftPrice(basketOrder.SoftPrice);
            itemData.UnAlocQty = basketOrder.UnAlocQty.ToString();
            // The residual is the unallocated quantity, falling back to the unplaced quantity when
            // nothing is unallocated.
            itemData.ResidualQty = (basketOrder.UnAlocQty == 0 ? basketOrder.UnPlacedQty : basketOrder.UnAlocQty).ToString();

            itemData.LinePrice = basketOrder.PriceToFill.ToString();
            itemData.bIsFixAlgo = IsFixAlgoSrc(basketOrder.BasketLogic);

            // AlgoVariant arrives as text and is parsed to the int that SetExeType expects.
            itemData.SetExeType(NorenPlugin.GeneralConvertor.GetIntValue(basketOrder.AlgoVariant));
            
            // DS scrips keep whatever order type the item already had; for others the library code
            // "I" is shown as "LMT IOC".
            if(basketOrder.scripInfo?.OptionType != "DS")
                itemData.selectedOrdType = GetLibUIPriceType(basketOrder.PriceType, true);

            //FromWatch
            if(basketOrder.algoWinMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromWatch || basketOrder.algoWinMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromWatch_AlgoRetry)
            {
                // Orders opened from the watch, or retried from it, preselect the order's owner as
                // the target user.
                itemData.selectedUser = basketOrder.OwnerId;
            }

            //Upload
            if (!string.IsNullOrEmpty(basketOrder.defPick))
            {
                // Upload data is "user|qty|price|soft", e.g. "USR|100|250.5|249"; any other number
                // of parts is ignored. The uploaded price sets both the algo price and the line
                // price.
                string[] pickArray = basketOrder.defPick.Split('|');
                if (pickArray.Length == 4)
                {
                    itemData.selectedUser = pickArray[0];
                    itemData.OrdQty = pickArray[1];
                    itemData.AlgoPrice = pickArray[2];
                    itemData.LinePrice = pickArray[2];
                    itemData.SoftPrice = pickArray[3];

                    // A market line given a non-zero upload price is turned into a limit order,
                    // and the basket info's PriceToFill is changed too, so the caller's object is
                    // modified here.
                    if(basketOrder.PriceType == "MKT" && NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.AlgoPrice) != 0)
                    {
                        itemData.selectedOrdType = "LMT";
                        itemData.LinePrice = itemData.AlgoPrice;
                        basketOrder.PriceToFill = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.AlgoPrice);
                    }
                }
            }
            else if (basketOrder.algoWinMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromBlb)
            {
                // For BLB entries without upload data, the user comes from the line's
                // BasketOrderParams when present; otherwise the logged-in user fills an empty
                // selection.
                if (basketOrder.args != null && basketOrder.args is OmsProtos.BasketOrderParams sourceData)
                {
                    itemData.selectedUser = sourceData.LineOwnerUserId;
                }
                else
                {
                    if (String.IsNullOrEmpty(itemData.selectedUser))
                        itemData.selectedUser = AlgoPluginStore.uftactions.GetLoggedInUser();
                }
            }


            //Watch - Format price should be done based on scripInfo
            if (basketOrder.scripInfo != null)
            {
                // The scrip is listed once so ClearWatchers can release it. The watch call still
                // runs on every load, keyed by the entry window's hash code as the owner.
                if (!watchScrips.Contains(basketOrder.scripInfo))
                    watchScrips.Add(basketOrder.scripInfo);

                AlgoPluginStore.uftactions.AddWatchFromPlugin(null,
                            basketOrder.scripInfo.Exchange,
                            basketOrder.scripInfo.Token,
                            AlgoPluginStore.algoOrdEntry.GetHashCode(), true);
            }
        }

        /// <summary>
        /// Unregisters every watch added by AlgoBsktOrdInfoToAlgoItemData, then empties the list.
        /// The same owner key, the entry window's hash code, is used, so the removal matches only
        /// while AlgoPluginStore.algoOrdEntry is the object that registered them.
        /// </summary>
        public static void ClearWatchers()
        {
            foreach (var scripInfo in watchScrips)
                AlgoPluginStore.uftactions.RemoveWatchFromPlugin(scripInfo.Exchange, scripInfo.Token, AlgoPluginStore.algoOrdEntry.GetHashCode(), true);

            watchScrips.Clear();
        }

        /// <summary>
        /// Loads a saved executor into the form item. The item is reset, the definition's defaults
        /// are applied through LoadDefaultValues, and then each executor field that ShouldSerialize
        /// reports as set overrides them, with prices converted back to rupees. Unset times fall
        /// back to LoadDefaultTime, and read-only monitor values come last. Exceptions are logged,
        /// so a failure can leave the item partly filled.
        /// </summary>
        public static void CopyExeProtoItemData(OmsProtos.AlgoExecutor executorData, ref AlgoItemData itemData, NorenPlugin.ApiConstants.AlgoEntryMode winMode, NorenPlugin.ScripData scripData = null, string[] strFields = null)
        {
            // The reset happens before the null check, so a null executor still leaves a cleared
            // item.
            itemData.Reset(false);

            //Sync does not have executor data for UNFILLED Algo cause Sync does not process UnPlaced by Algo
            if (executorData == null)
                return;

            try
            {
                //Default values should be set first
                if (! string.IsNullOrEmpty(executorData.AlgoName) && scripData != null)
                {
                    // Defaults need both an algo name and a scrip; without them only the
                    // executor's own values are loaded.
                    var algoDef = AlgoPluginStore.GetAlgoDefValues(executorData.AlgoName, itemData, scripData);
                    if(algoDef != null)
                        LoadDefaultValues(itemData, scripData, algoDef, winMode);
                }

                // SOR exchanges are not copied, so the market exchange picker keeps its current
                // value for "BOTH" or "ANY".
                if (!string.IsNullOrEmpty(executorData.ExchSeg) && !Is_SOR_BLU(executorData.ExchSeg))
                    itemData.selectedMktExch = executorData.ExchSeg;

                if (executorData.ShouldSerializeMaxOrdQty())
                    itemData.MaxOrdQty = executorData.MaxOrdQty.ToString();

                if (executorData.ShouldSerializeBlockOrdQty())
                    itemData.BlockOrdQty = executorData.BlockOrdQty.ToString();

                if (executorData.ShouldSerializeQtyToFill())
                    itemData.SliceQty = executorData.QtyToFill.ToString();

                if (executorData.ShouldSerializePauseQty())
                    itemData.PauseOrdQty = executorData.PauseQty.ToString();

                if (executorData.ShouldSerializeLiquidityQty())
                    itemData.LiquidQty = executorData.LiquidityQty.ToString();

                if (executorData.ShouldSerializeOffsetQty())
                    itemData.OffsetQty = executorData.OffsetQty.ToString();

                if (executorData.ShouldSerializeMaxBlockOrdQty())
                    itemData.MaxBlockOrdQty = executorData.MaxBlockOrdQty.ToString();

                // The maximum value is converted back and cut to a whole number; e.g. 12345678.9
                // shows as "12345678".
                if (executorData.ShouldSerializeMaxOrdValue())
                {
                    var dTempValue = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.MaxOrdValue, scripData);
                    itemData.MaxOrdValue = ((long)dTempValue).ToString();
                }

                if (executorData.ShouldSerializeBasePrice())
                    itemData.BasePrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.BasePrice, scripData).ToString();

                if (executorData.ShouldSerializeFixedPrice())
                    itemData.ExposrPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.FixedPrice, scripData).ToString();

                if (executorData.ShouldSerializeGetItDonePrice())
                    itemData.GetItDonePrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.GetItDonePrice, scripData).ToString();

                if (executorData.ShouldSerializeGetItDonePrice2())
                    itemData.GetItDonePrice2 = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.GetItDonePrice2, scripData).ToString();

                if (executorData.ShouldSerializePriceSpread())
                    itemData.PriceSpread = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.PriceSpread, scripData).ToString();

                if (executorData.ShouldSerializeTriggerPrice())
                    itemData.TriggerPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.TriggerPrice, scripData).ToString();

                if (executorData.ShouldSerializeDiscQtyPerc())
                    itemData.DiscQtyPerc = executorData.DiscQtyPerc.ToString();

                if (executorData.ShouldSerializePovPerc())
                    itemData.PovPerc = executorData.PovPerc.ToString();

                if (executorData.ShouldSerializeMaxPovPerc())
                    itemData.MaxPovPerc = executorData.MaxPovPerc.ToString();

                if (executorData.ShouldSerializeThresholdPerc())
                    itemData.ThresholdPerc = executorData.ThresholdPerc.ToString();

                if (executorData.ShouldSerializeGetItDonePricePartcPerc())
                    itemData.GetItDonePricePartcPerc = executorData.GetItDonePricePartcPerc.ToString();

                // PovPerc fills both POV % and Initial Partc %, mirroring FillChildParams, where
                // both fields write PovPerc.
                if (executorData.ShouldSerializePovPerc())
                    itemData.InitPov = executorData.PovPerc.ToString();

                if (executorData.ShouldSerializeMaxPov())
                    itemData.MaxPov = executorData.MaxPov.ToString();

                if (executorData.ShouldSerializeMinPov())
                    itemData.MinPov = executorData.MinPov.ToString();

                if (executorData.ShouldSerializePriceChangePerc())
                    itemData.PriceChangePerc = executorData.PriceChangePerc.ToString();

                if (executorData.ShouldSerializePriceChangePerc2())
                    itemData.PriceChangePerc2 = executorData.PriceChangePerc2.ToString();

                if (executorData.ShouldSerializeModifyPartcPerc())
                    itemData.ModifyPartcPerc = executorData.ModifyPartcPerc.ToString();

                if (executorData.ShouldSerializeModifyPartcPerc2())
                    itemData.ModifyPartcPerc2 = executorData.ModifyPartcPerc2.ToString();

                // Direction flags are negated again on load, so a wire value of false shows as
                // true (UP) on the form.
                if (executorData.ShouldSerializePriceChangeDir())
                    itemData.PriceUpDown = !executorData.PriceChangeDir;

                if (executorData.ShouldSerializePriceChangeDir2())
                    itemData.PriceUpDown2 = !executorData.PriceChangeDir2;

                if (executorData.ShouldSerializeModifyDir())
                    itemData.ModifyUpDown = !executorData.ModifyDir;

                if (executorData.ShouldSerializeModifyDir2())
                    itemData.ModifyUpDown2 = !executorData.ModifyDir2;

                if (executorData.ShouldSerializeDistribution())
                    itemData.Distribution = executorData.Distribution;

                // The market-type code is shown as a label; code 1 reads "PreAMO" on NSE or BSE
                // and "AMO" elsewhere.
                if (executorData.ShouldSerializeMktType())
                    itemData.selectedMktType = GetLibUI_MKT_Type(executorData.MktType.ToString(), true, scripData);

                if (executorData.ShouldSerializeArrivalPricePerc())
                    itemData.ArrivalPerc = executorData.ArrivalPricePerc.ToString();

                if (executorData.ShouldSerializeMaxPovPerc())
                    itemData.MinPovPerc = executorData.MaxPovPerc.ToString();

                if (executorData.ShouldSerializeMaxPovPerc2())
                    itemData.MaxPovPerc1 = executorData.MaxPovPerc2.ToString();

                if (executorData.ShouldSerializeMaxPovPrice())
                    itemData.MaxPovPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.MaxPovPrice, scripData).ToString();

                if (executorData.ShouldSerializePausePrice())
                    itemData.PausePrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.PausePrice, scripData).ToString();

                // The index token is resolved back to a name through the index map; an unknown
                // pair yields an empty name.
                if (executorData.ShouldSerializeIndexExchSeg() && executorData.ShouldSerializeIndexToken())
                {
                    itemData.IndexName = GetIndexName(executorData.IndexExchSeg, executorData.IndexToken);
                }

                // The index direction is taken from the same PriceChangeDir as PriceUpDown, so
                // both show the same direction after a load.
                if (executorData.ShouldSerializePriceChangeDir())
                    itemData.IndexUpDown = !executorData.PriceChangeDir;

                if (executorData.ShouldSerializeIndexPrice())
                    itemData.IndexPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(executorData.IndexPrice, scripData).ToString();

                if (executorData.PriceBands != null && executorData.PriceBands.Count > 0)
                {
                    // Bands map by position: the first to band 1, the second to band 2, and every
                    // later one overwrites band 3. A null entry is skipped but still uses up its
                    // position.
                    for (int i=0; i < executorData.PriceBands.Count; i++)
                    {
                        var priceItem = executorData.PriceBands[i];

                        if (priceItem == null)
                            continue;

                        if(i == 0)
                        {
                            itemData.FrmPrice1 = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(priceItem.Low, scripData).ToString();
                            itemData.ToPrice1 = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(priceItem.High, scripData).ToString();
                            itemData.Perc1 = priceItem.Perc.ToString();
                        }
                        else if(i == 1)
                        {
                            itemData.FrmPrice2 = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(priceItem.Low, scripData).ToString();
                            itemData.ToPrice2 = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(priceItem.High, scripData).ToString();
                            itemData.Perc2 = priceItem.Perc.ToString();
                        }
                        else
                        {
                            itemData.FrmPrice3 = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(priceItem.Low, scripData).ToString();
                            itemData.ToPrice3 = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(priceItem.High, scripData).ToString();
                            itemData.Perc3 = priceItem.Perc.ToString();
                        }

                    }
                }

                // The inner try keeps a time failure from skipping LoadReadOnlyFields below.
                try
                {
                    // A stored time of zero counts as unset, so the configured default is used
                    // instead.
                    if(executorData.ShouldSerializeStartTime() && executorData.StartTime != 0)
                    {
                        // algoUtil_GetDTimeFromUnixTime converts to the Indian zone and moves the
                        // date to today, so only the time of day is restored.
                        itemData.StartTime = algoUtil_GetDTimeFromUnixTime((long)executorData.StartTime);
                    }
                    else
                    {
                        var currentTime = LoadDefaultTime(executorData.AlgoName, itemData, true, winMode, strFields);
                        if (currentTime.HasValue)
                            itemData.StartTime = currentTime.Value;
                    }

                    if (executorData.ShouldSerializeEndTime() && executorData.EndTime != 0)
                    {
                        itemData.EndTime = algoUtil_GetDTimeFromUnixTime((long)executorData.EndTime);
                    }
                    else
                    {
                        var endTime = LoadDefaultTime(executorData.AlgoName, itemData, false, winMode, strFields);
                        if (endTime.HasValue)
                            itemData.EndTime = endTime.Value;
                    }
                }
                catch (Exception ex)
                {
                    AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
                }

                // The display-only monitor values are loaded last, after all the editable fields.
                LoadReadOnlyFields(executorData, itemData, scripData);

            }
            catch(Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
                AlgoPluginStore.uftactions.AddLog("Failed to load AlgoInfo", string.Empty, NorenPlugin.ApiConstants.LogMsgType.Error);
            }
        }

        /// <summary>
        /// Applies a definition's default values to the item. The default maximum value is always
        /// stored first, even for exit retries, because FillChildParams and ValidateMaxOrdValue
        /// rely on it. Exit retries then stop. Plain or watch retries also stop when the default
        /// belongs to the algo already running on the line, so its values are kept. Default times
        /// already past are moved forward: start to now, end to five minutes ahead.
        /// </summary>
        private static void LoadDefaultValues(AlgoItemData itemData, NorenPlugin.ScripData scripData, OmsProtos.Algodetails defVal, NorenPlugin.ApiConstants.AlgoEntryMode winMode)
        {
            if (itemData == null || scripData == null || defVal == null)
                return;

            if (defVal.ShouldSerializeMaxOrdValue())
                itemData.defSetMaxOrdValue = defVal.MaxOrdValue;

            if (winMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromExitRetry)
                return;

            if (winMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromRetry || winMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromWatch_AlgoRetry)
            {
                if (itemData.curBluInfo.AlgoExeInfo != null)
                {
                    // Comparing display names makes variants of one algo count as the same algo.
                    // curBluInfo must already be set, as AlgoBsktOrdInfoToAlgoItemData does.
                    if (defVal.AlgoName == AlgoPluginStore.GetDisplayAlgoName(itemData.curBluInfo.AlgoExeInfo.AlgoName))
                        return;
                }
            }

            // The default variant is applied only when the APLUG_DEFVARIN setting is empty.
            if (String.IsNullOrEmpty(AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_VARIN, string.Empty)))
            {
                if (defVal.ShouldSerializeAlgoVariant())
                    itemData.SetExeType(defVal.AlgoVariant);
            }

            if (defVal.ShouldSerializeDiscQtyPerc())
                itemData.DiscQtyPerc = defVal.DiscQtyPerc.ToString();

            if (defVal.ShouldSerializePovPerc())
                itemData.PovPerc = defVal.PovPerc.ToString();

            // ThresholdFactor in the defaults maps to the ThresholdPerc field on the form.
            if (defVal.ShouldSerializeThresholdFactor())
                itemData.ThresholdPerc = defVal.ThresholdFactor.ToString();

            if (defVal.ShouldSerializePovPerc())
                itemData.InitPov = defVal.PovPerc.ToString();

            if (defVal.ShouldSerializeMaxPov())
                itemData.MaxPov = defVal.MaxPov.ToString();

            if (defVal.ShouldSerializeMinPov())
                itemData.MinPov = defVal.MinPov.ToString();

            if (defVal.ShouldSerializePriceChangePerc())
                itemData.PriceChangePerc = defVal.PriceChangePerc.ToString();

            if (defVal.ShouldSerializePriceChangePerc2())
                itemData.PriceChangePerc2 = defVal.PriceChangePerc2.ToString();

            if (defVal.ShouldSerializeModifyPartcPerc())
                itemData.ModifyPartcPerc = defVal.ModifyPartcPerc.ToString();

            if (defVal.ShouldSerializeModifyPartcPerc2())
                itemData.ModifyPartcPerc2 = defVal.ModifyPartcPerc2.ToString();

            if (defVal.ShouldSerializePriceChangeDir())
                itemData.PriceUpDown = !defVal.PriceChangeDir;

            if (defVal.ShouldSerializePriceChangeDir2())
                itemData.PriceUpDown2 = !defVal.PriceChangeDir2;

            if (defVal.ShouldSerializeModifyDir())
                itemData.ModifyUpDown = !defVal.ModifyDir;

            if (defVal.ShouldSerializeModifyDir2())
                itemData.ModifyUpDown2 = !defVal.ModifyDir2;

            try
            {
                if (defVal.ShouldSerializeStartTime() && defVal.StartTime != 0)
                {
                    itemData.StartTime = algoUtil_GetDTimeFromUnixTime((long)defVal.StartTime);
                    // A start time already past becomes the current minute, e.g. at 10:07:42 a
                    // default of 09:30 becomes 10:07:00.
                    itemData.StartTime = IfElapsedResetToCurTime(itemData.StartTime, 0);
                }

                if (defVal.ShouldSerializeEndTime() && defVal.EndTime != 0)
                {
                    itemData.EndTime = algoUtil_GetDTimeFromUnixTime((long)defVal.EndTime);
                    // A past end time becomes five minutes after the current minute, e.g. at
                    // 10:07:42 it becomes 10:12:00.
                    itemData.EndTime = IfElapsedResetToCurTime(itemData.EndTime, 5);
                }
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }

        }

        /// <summary>
        /// Merges the default records in ascending key order. The first entry is the base, and each
        /// later entry overwrites only the fields it has set, so the highest key wins per field.
        /// For example key 1 with POV 10 and MaxPov 20, then key 3 with POV 15, gives POV 15 and
        /// MaxPov 20. The returned object is the first entry itself, so the map's first value is
        /// changed in place.
        /// </summary>
        internal static OmsProtos.Algodetails MergeBestMatchDefValues(SortedDictionary<int, OmsProtos.Algodetails> srtMap)
        {
            if (srtMap == null || srtMap.Count == 0)
                return null;

            OmsProtos.Algodetails finalProto = null;
            foreach (var kp in srtMap)
            {
                var defProto = kp.Value;
                if (finalProto == null)
                {
                    finalProto = defProto;
                }
                else
                {
                    if (defProto.ShouldSerializeMaxOrdValue())
                        finalProto.MaxOrdValue = defProto.MaxOrdValue;

                    if (defProto.ShouldSerializeAlgoVariant())
                        finalProto.AlgoVariant = defProto.AlgoVariant;

                    if (defProto.ShouldSerializeDiscQtyPerc())
                        finalProto.DiscQtyPerc = defProto.DiscQtyPerc;

                    if (defProto.ShouldSerializePovPerc())
                        finalProto.PovPerc = defProto.PovPerc;

                    if (defProto.ShouldSerializeThresholdFactor())
                        finalProto.ThresholdFactor = defProto.ThresholdFactor;

                    // PovPerc is copied twice; the second copy gives the same result as the first.
                    if (defProto.ShouldSerializePovPerc())
                        finalProto.PovPerc = defProto.PovPerc;

                    if (defProto.ShouldSerializeMaxPov())
                        finalProto.MaxPov = defProto.MaxPov;

                    if (defProto.ShouldSerializeMinPov())
                        finalProto.MinPov = defProto.MinPov;

                    if (defProto.ShouldSerializePriceChangePerc())
                        finalProto.PriceChangePerc = defProto.PriceChangePerc;

                    if (defProto.ShouldSerializePriceChangePerc2())
                        finalProto.PriceChangePerc2 = defProto.PriceChangePerc2;

                    if (defProto.ShouldSerializeModifyPartcPerc())
                        finalProto.ModifyPartcPerc = defProto.ModifyPartcPerc;

                    if (defProto.ShouldSerializeModifyPartcPerc2())
                        finalProto.ModifyPartcPerc2 = defProto.ModifyPartcPerc2;

                    if (defProto.ShouldSerializePriceChangeDir())
                        finalProto.PriceChangeDir = defProto.PriceChangeDir;

                    if (defProto.ShouldSerializePriceChangeDir2())
                        finalProto.PriceChangeDir2 = defProto.PriceChangeDir2;

                    if (defProto.ShouldSerializeModifyDir())
                        finalProto.ModifyDir = defProto.ModifyDir;

                    if (defProto.ShouldSerializeModifyDir2())
                        finalProto.ModifyDir2 = defProto.ModifyDir2;

                    // Times are copied whenever set, including a stored zero, which
                    // LoadDefaultValues later treats as no default.
                    if (defProto.ShouldSerializeStartTime())
                        finalProto.StartTime = defProto.StartTime;

                    if (defProto.ShouldSerializeEndTime())
                        finalProto.EndTime = defProto.EndTime;


                }
            }

            return finalProto;
        }

        /// <summary>
        /// Fills the display-only monitor values from a running executor: prices via
        /// ConvertPaisaToRupees_STR, volumes as whole numbers with group separators, and timer
        /// values as plain text. Only fields the executor has set are written, so older values stay
        /// in place for the rest. exeData must be non-null; anything thrown is logged.
        /// </summary>
        public static void LoadReadOnlyFields(OmsProtos.AlgoExecutor exeData, AlgoItemData itemData, NorenPlugin.ScripData scripData)
        {

            try
            {
                if (exeData.ShouldSerializeArrivalPrice())      itemData.pArrivalPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees_STR(exeData.ArrivalPrice, scripData);
                if (exeData.ShouldSerializeSecondaryArrivalPrice()) itemData.sArrivalPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees_STR(exeData.SecondaryArrivalPrice, scripData);
                if (exeData.ShouldSerializePrimaryProtectionPrice()) itemData.pProtPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees_STR(exeData.PrimaryProtectionPrice, scripData);
                if (exeData.ShouldSerializeSecondaryProtectionPrice()) itemData.sProtPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees_STR(exeData.SecondaryProtectionPrice, scripData);
                if (exeData.ShouldSerializePrimaryArrivalProtectionPrice()) itemData.pArrivalProtPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees_STR(exeData.PrimaryArrivalProtectionPrice, scripData);
                if (exeData.ShouldSerializeSecondaryArrivalProtectionPrice()) itemData.sArrivalProtPrice = NorenPlugin.GeneralConvertor.ConvertPaisaToRupees_STR(exeData.SecondaryArrivalProtectionPrice, scripData);
                if (exeData.ShouldSerializePrimaryVloume()) itemData.pVolume = exeData.PrimaryVloume.ToString("N0");
                if (exeData.ShouldSerializeSecondaryVloume())   itemData.sVolume = exeData.SecondaryVloume.ToString("N0");
                if (exeData.ShouldSerializeBlockVolume()) itemData.pBlockVolume = exeData.BlockVolume.ToString("N0");
                if (exeData.ShouldSerializeSecondaryBlockVolume()) itemData.sBlockVolume = exeData.SecondaryBlockVolume.ToString("N0");
                if (exeData.ShouldSerializeTimerValue()) itemData.timeValue = exeData.TimerValue.ToString();
                // The incremental volume is total volume minus block volume; e.g. 150000 and 40000
                // give "110,000" in an en-US culture. It is computed whenever the primary volume
                // is set, using whatever BlockVolume holds.
                if (exeData.ShouldSerializePrimaryVloume())   itemData.pIncVolume = (exeData.PrimaryVloume - exeData.BlockVolume).ToString("N0");
                if (exeData.ShouldSerializeSecondaryVloume()) itemData.sIncVolume = (exeData.SecondaryVloume - exeData.SecondaryBlockVolume).ToString("N0");
                if (exeData.ShouldSerializeVwapTimerValue()) itemData.VwaptimeValue = exeData.VwapTimerValue.ToString();
                // The VWAP percentage is shown with two decimals.
                if (exeData.ShouldSerializeVwapPerc()) itemData.VwapPerc = exeData.VwapPerc.ToString("N2");


            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }
        }

        /// <summary>
        /// Builds three default price bands from the scrip's circuit limits, held in the watch as
        /// Lower_Circuit and Upper_Circuit. The steps are 5% and 10% of the lower limit, rounded to
        /// the tick, and band 3 runs to the upper limit. When either limit is missing or zero, the
        /// item is left unchanged.
        /// </summary>
        private static void LoadDefaultPriceRange(AlgoItemData itemData, NorenPlugin.ScripData scripData)
        {
            if (itemData == null || scripData == null)
                return;

            double dtUpper = 0;
            double dtLower = 0;
            double dt1 = 0;
            double dt2 = 0;

            string strWatch = scripData.Exchange + "|" + scripData.Token;
            var tempUpper = AlgoPluginStore.uftactions.GetWatchProperty(strWatch, "Upper_Circuit", NorenPlugin.ApiConstants.DataType.Double);
            var tempLower = AlgoPluginStore.uftactions.GetWatchProperty(strWatch, "Lower_Circuit", NorenPlugin.ApiConstants.DataType.Double);

            if (tempUpper != null)
                dtUpper = NorenPlugin.GeneralConvertor.GetDoubleValue(tempUpper.ToString());

            if (tempLower != null)
                dtLower = NorenPlugin.GeneralConvertor.GetDoubleValue(tempLower.ToString());

            // Both limits are needed, because band 1 starts at the lower limit and band 3 ends at
            // the upper one.
            if (dtUpper == 0 || dtLower == 0) return;

            if(dtLower < 0)
            {
                // For a negative lower limit the steps are taken toward zero; e.g. a lower limit
                // of -20 gives -20 × 0.05 × -1 + -20 = -19, and the 10% step gives -18.
                dt1 = (dtLower * 0.05) * -1 + dtLower;
                dt2 = (dtLower * 0.1) * -1 + dtLower;

                itemData.FrmPrice1 = dtLower.ToString();
                bool isNeg = dt1 < 0;
                itemData.ToPrice1 = NorenPlugin.GeneralConvertor.RoundOffToTickSize(dt1, scripData).ToString();
                if (isNeg == true)
                    itemData.ToPrice1 = "-" + itemData.ToPrice1;


                itemData.FrmPrice2 = itemData.ToPrice1 + scripData.TickSize.ToString();
                isNeg = dt2 < 0;
                itemData.ToPrice2 = NorenPlugin.GeneralConvertor.RoundOffToTickSize(dt2, scripData).ToString();
                if (isNeg == true)
                    itemData.ToPrice2 = "-" + itemData.ToPrice2;

                itemData.FrmPrice3 = itemData.ToPrice2 + scripData.TickSize.ToString();
                itemData.ToPrice3 = dtUpper.ToString();

                return;
            }

            // For a positive lower limit the steps go up; e.g. a lower limit of 100 gives 105 and
            // 110 before tick rounding.
            dt1 = (dtLower * 0.05) + dtLower;
            dt2 = (dtLower * 0.1) + dtLower;

            itemData.FrmPrice1 = dtLower.ToString();
            itemData.ToPrice1 = NorenPlugin.GeneralConvertor.RoundOffToTickSize(dt1, scripData).ToString();
            itemData.FrmPrice2 = itemData.ToPrice1 + scripData.TickSize.ToString();
            itemData.ToPrice2 = NorenPlugin.GeneralConvertor.RoundOffToTickSize(dt2, scripData).ToString();
            itemData.FrmPrice3 = itemData.ToPrice2 + scripData.TickSize.ToString();
            itemData.ToPrice3 = dtUpper.ToString();
        }

        /// <summary>
        /// Returns the default start or end time for a field that has no stored value, or null for
        /// no default. Exit retries never get one, and plain or watch retries get one only when
        /// switching to a different algo. The field's time control must be visible and enabled, and
        /// the FieldSet flag must be exactly "1". The offset comes from APLUG_STARTIME (default
        /// "00:00:00", meaning none) or APLUG_ENDTIME (default "00:05:00").
        /// </summary>
        private static DateTime? LoadDefaultTime(string strAlgo, AlgoItemData itemData, bool bIsStartTime, NorenPlugin.ApiConstants.AlgoEntryMode winMode, string[] strFields)
        {
            if (winMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromExitRetry)
                return null;

            // A retry of the same algo returns null so the running executor's times are not
            // replaced.
            if (winMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromRetry || winMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromWatch_AlgoRetry)
            {
                if (itemData.curBluInfo.AlgoExeInfo == null || string.IsNullOrEmpty(strAlgo))
                    return null;

                if (strAlgo == itemData.curBluInfo.AlgoExeInfo.AlgoName)
                    return null;
            }

            try
            {
                // Reads the live entry window, so this only works while
                // AlgoPluginStore.algoOrdEntry exists and its time controls are laid out.
                var ctrls = AlgoPluginStore.algoOrdEntry;
                
                if (bIsStartTime)
                {
                    if (ctrls.timeCtrlStartTime.Visibility == Visibility.Visible && ctrls.timeCtrlStartTime.IsEnabled)
                    {
                        if(!IsReqField(strFields, (int)OMSAlgoParams.StartTime))
                            return null;

                        string strStartTime = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_STARTIME, "00:00:00");
                        // "00:00:00" is the setting's way of saying no default start time.
                        if (strStartTime == "00:00:00")
                            return null;

                        DateTime curTime;

                        if (!string.IsNullOrWhiteSpace(strStartTime))
                        {
                            // ToDateTime returns the current time if the setting does not parse,
                            // so a malformed setting adds the current hour and minute.
                            var dtRead = ToDateTime(strStartTime, "hh:mm:ss");
                            // The setting is treated as an offset from now, with its seconds
                            // replacing the current seconds. For example, at 10:07:42, an offset
                            // that parses as 0 h 30 min 0 s gives 10:37:00.
                            curTime = DateTime.Now.AddHours(dtRead.Hour);
                            curTime = curTime.AddMinutes(dtRead.Minute);
                            curTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, curTime.Hour, curTime.Minute, dtRead.Second);
                        }
                        else
                        {
                            // A whitespace-only setting gives the current minute with zero
                            // seconds.
                            curTime = DateTime.Now.AddMinutes(0);
                            curTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, curTime.Hour, curTime.Minute, 0);
                        }

                        return curTime;
                    }
                }
                else
                {
                    if (ctrls.timeCtrlEndTime.Visibility == Visibility.Visible && ctrls.timeCtrlEndTime.IsEnabled)
                    {
                        if (!IsReqField(strFields, (int)OMSAlgoParams.EndTime))
                            return null;

                        string strEndTime = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_ENDTIME, "00:05:00");
                        // "00:00:00" turns off the default end time in the same way as for the
                        // start time.
                        if (strEndTime == "00:00:00")
                            return null;

                        DateTime curTime;

                        if (!string.IsNullOrWhiteSpace(strEndTime))
                        {
                            var dtRead = ToDateTime(strEndTime, "hh:mm:ss");
                            curTime = DateTime.Now.AddHours(dtRead.Hour);
                            curTime = curTime.AddMinutes(dtRead.Minute);
                            curTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, curTime.Hour, curTime.Minute, dtRead.Second);
                        }
                        else
                        {
                            // A whitespace-only end setting falls back to five minutes after the
                            // current minute, e.g. 10:12:00 at 10:07:42.
                            curTime = DateTime.Now.AddMinutes(5);
                            curTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, curTime.Hour, curTime.Minute, 0);
                        }

                        return curTime;
                    }
                }
                
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Maps an executor state flag to its label for display; values outside 0 to 5 give an
        /// empty string. New messages from FillExecutionParam carry 0, which shows as Active.
        /// </summary>
        public static string GetAlgoExeState(int iMsgFlag)
        {
            if (iMsgFlag == 0)
                return "Active";
            else if (iMsgFlag == 1)
                return "Suspended";
            else if (iMsgFlag == 2)
                return "Complete";
            else if (iMsgFlag == 3)
                return "Rejected";
            else if (iMsgFlag == 4)
                return "Cancelled";
            else if (iMsgFlag == 5)
                return "Stopped";

            return string.Empty;
        }

        #region Convert Proto to String

        /// <summary>
        /// Order tick type code to label: 0 and 1 have their own labels, and every other value
        /// shows as "LTP".
        /// </summary>
        public static string ToTickType(int ordInitTickType)
        {
            //VOL,BB/BS,LTP

            if (ordInitTickType == 0)
                return "BB/BS";
            else if (ordInitTickType == 1)
                return "Volume";
            else
                return "LTP";
        }

        /// <summary>
        /// Every value not matched, including the same-lower basis, shows as "Same-Lower".
        /// </summary>
        public static string ToModifyPriceBsd(int modifyPriceBsd)
        {
            //Xsite,Same,Mid,LTP,SameLower,MarketDepth
            if (modifyPriceBsd == (int)OMSAlgoModifyPriceBsd.Xsite)
                return "Xsite";
            else if (modifyPriceBsd == (int)OMSAlgoModifyPriceBsd.Same)
                return "Same";
            else if (modifyPriceBsd == (int)OMSAlgoModifyPriceBsd.Mid)
                return "Mid";
            else if (modifyPriceBsd == (int)OMSAlgoModifyPriceBsd.LTP)
                return "At LTP";
            else if (modifyPriceBsd == (int)OMSAlgoModifyPriceBsd.MarketDepth)
                return "Market Depth";
            return "Same-Lower";
        }

        /// <summary>
        /// Every value other than Tick and Timer shows as "Partial Fill".
        /// </summary>
        public static string ToModifyOrdEvnt(int modifyOrdEvent)
        {
            //Event_Tick, Event_Timer.

            if (modifyOrdEvent == (int)OMSAlgoModifyOrdEvent.Tick)
                return "Tick";
            else if (modifyOrdEvent == (int)OMSAlgoModifyOrdEvent.Timer)
                return "Timer";
            return "Partial Fill";
        }


        /// <summary>
        /// Price basis code to label; any basis not listed, including unknown codes, shows as
        /// "Same-Market Depth".
        /// </summary>
        public static string ToPriceBsd(int priceBsd)
        {
            if(priceBsd == (int)OMSAlgo_PriceBsd.Fixed)
                return "Fixed";
            else if (priceBsd == (int)OMSAlgo_PriceBsd.Xsite)
                return "Xsite";
            else if (priceBsd == (int)OMSAlgo_PriceBsd.Same)
                return "Same";
            else if (priceBsd == (int)OMSAlgo_PriceBsd.Mid)
                return "Mid";
            else if (priceBsd == (byte)OMSAlgo_PriceBsd.LTP)
                return "At LTP";
            else if (priceBsd == (byte)OMSAlgo_PriceBsd.PriceSpread)
                return "Price Spread ";
            else if(priceBsd == (int)OMSAlgo_PriceBsd.MarketDepth)
                return "Market Depth";
            else if(priceBsd == (int)OMSAlgo_PriceBsd.SameBestAway)
                return "Same-Xsite";
            return "Same-Market Depth";
        }

        /// <summary>
        /// Only Hit maps to "Hit(MKT)"; every other execution mode shows as "Post".
        /// </summary>
        public static string ToExeMode(int execMode)
        {
            if (execMode == (int)OMSAlgo_ExeMode.Hit)
                return "Hit(MKT)";

            return "Post";
        }

        /// <summary>
        /// Quantity basis code to label; any code not listed shows as "TWAPMIN".
        /// </summary>
        public static string ToQtyBased(int qtyBsd)
        {
            if (qtyBsd == (int)OMSAlgo_QtyBsd.Fixed)
                return "Fixed";
            if (qtyBsd == (int)OMSAlgo_QtyBsd.BBQ_BSQ)
                return "BBQ/BSQ";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.TBQ_TSQ)
                return "TBQ/TSQ";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.Vwap)
                return "VWAP";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.Twap)
                return "TWAP";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.MarketVolume)
                return "MarketVolume";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.PriceSpread)
                return "Price Spread";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.TWAPPOV)
                return "TWAPPOV";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.PDS)
                return "PDS";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.TWAPPB)
                return "TWAPPB";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.Fixed_BBQ_BSQ)
                return "Fixed-BBQ/BSQ";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.Fixed_TBQ_TSQ)
                return "Fixed-TBQ/TSQ";
            else if (qtyBsd == (int)OMSAlgo_QtyBsd.BLOCKDS)
                return "Block DS";
            else if(qtyBsd == (int) OMSAlgo_QtyBsd.TBERG)
                return "TBERG";
            return "TWAPMIN";
        }

        /// <summary>
        /// Every value other than Tick, Timer and Fill shows as "Order Ack".
        /// </summary>
        public static string ToPlaceOrdEvnt(int placeOrdEvent)
        {
            if (placeOrdEvent == (int)OMSAlgo_PlaceOrdEvent.Tick)
                return "Tick";
            else if (placeOrdEvent == (int)OMSAlgo_PlaceOrdEvent.Timer)
                return "Timer";
            else if (placeOrdEvent == (int)OMSAlgo_PlaceOrdEvent.Fill)
                return "Fill";

            return "Order Ack";
        }

        /// <summary>
        /// Every value other than Immediate and TimeSlot shows as "Tick".
        /// </summary>
        public static string ToOrderInitEvent(int ordInitEvent)
        {
            if (ordInitEvent == (int)OMSAlgo_EntryEvent.Immediate)
                return "Immediate";
            else if (ordInitEvent == (int)OMSAlgo_EntryEvent.TimeSlot)
                return "Time Slot";
            
            return "Tick";
        }

        /// <summary>
        /// Variant code to label: 0 Aggressive, 1 Passive, and anything else Normal.
        /// </summary>
        public static string ToExecutionType(int algoVariant)
        {
            if (algoVariant == 0)
                return "Aggressive";
            else if (algoVariant == 1)
                return "Passive";
            else
                return "Normal";
        }

        /// <summary>
        /// Same mapping as the int overload, for variants held as text; "2", "" and null all give
        /// "Normal".
        /// </summary>
        public static string ToExecutionType(string algoVariant)
        {
            if(algoVariant == "0")
                return "Aggressive";
            else if (algoVariant == "1")
                return "Passive";
            else
                return "Normal";
        }

        /// <summary>
        /// Reverse of ToExecutionType, ignoring case: "passive" gives "1", and empty or unknown
        /// text gives "2". For example ToExecutionType(LibExecutionType("PASSIVE")) returns
        /// "Passive".
        /// </summary>
        public static string LibExecutionType(string algoVariant)
        {
            if (string.IsNullOrEmpty(algoVariant))
                return "2";

            var strVal = algoVariant.ToUpper();

            if (strVal == "Aggressive".ToUpper())
                return "0";
            else if (strVal == "Passive".ToUpper())
                return "1";
            else 
                return "2";
        }

        /// <summary>
        /// Market-protection basis code to label; 5 and every other value show as "FOTP".
        /// </summary>
        public static string ToMktProtBased(int iBased)
        {
            if (iBased == 0)
                return "LTP";
            else if(iBased == 1)
                return "BB/BS";
            else if(iBased == 2)
                return "Arrival";
            else if(iBased == 3)
                return "PrevClose";
            else if (iBased == 4)
                return "ATP";
            
            return "FOTP";
        }

        /// <summary>
        /// Exact, case-sensitive reverse of ToMktProtBased; unknown text gives 5, so "FOTP" gives 5
        /// and 5 gives "FOTP" again.
        /// </summary>
        public static int FromMktProtBased(string strBased)
        {
            if (strBased == "LTP")
                return 0;
            else if (strBased == "BB/BS")
                return 1;
            else if (strBased == "Arrival")
                return 2;
            else if (strBased == "PrevClose")
                return 3;
            else if (strBased == "ATP")
                return 4;

            return 5;
        }

        /// <summary>
        /// Final-action code to label; 9 and any other value show as "Modify to Same-Lower".
        /// </summary>
        public static string ToFinalAction(int finAct)
        {
            if (finAct == 0)
                return "No Action";
            else if (finAct == 1)
                return "Cancel Order";
            else if (finAct == 2)
                return "Modify Price Max";
            else if (finAct == 3)
                return "Modify to MPP";
            else if (finAct == 4)
                return "Modify Xsite";
            else if (finAct == 5)
                return "Modify Same";
            else if (finAct == 6)
                return "Modify Mid";
            else if (finAct == 7)
                return "Modify Market Depth";
            else if (finAct == 8)
                return "Cancel NonTraded Orders";
            
            return "Modify to Same-Lower";
        }

        /// <summary>
        /// Exact reverse of the int overload; unknown text gives 9, which maps back to "Modify to
        /// Same-Lower".
        /// </summary>
        public static int ToFinalAction(string strAct)
        {
            if (strAct == "No Action")
                return 0;
            else if (strAct == "Cancel Order")
                return 1;
            else if (strAct == "Modify Price Max")
                return 2;
            else if (strAct == "Modify to MPP")
                return 3;
            else if (strAct == "Modify Xsite")
                return 4;
            else if (strAct == "Modify Same")
                return 5;
            else if (strAct == "Modify Mid")
                return 6;
            else if (strAct == "Modify Market Depth")
                return 7;
            else if (strAct == "Cancel NonTraded Orders")
                return 8;

            return 9;
        }

        public static string ToYesNo(bool bYesNo)
        {
            return bYesNo ? "Yes" : "No";
        }

        /// <summary>
        /// Only the exact text "Yes" is true; "yes", "Y" and null are false.
        /// </summary>
        public static bool ToTrueFalse(string strYesNo)
        {
            return strYesNo == "Yes" ? true : false;
        }

        /// <summary>
        /// Any trigger condition not listed shows as "Lower than TP".
        /// </summary>
        public static string ToTriggerCondition(int trigCondition)
        {
            if (trigCondition == (int)OMSAlgoExec_TrigQty.Greater_Than_Qty)
                return "Greater Qty";
            else if (trigCondition == (int)OMSAlgoExec_TrigQty.Fewer_Than_Qty)
                return "Smaller Qty";
            else if (trigCondition == (int)OMSAlgoExec_TrigQty.Higher_Than_Price)
                return "Higher than TP";
            
            return "Lower than TP";
        }

        #endregion

        #region Conversation

        //true - UP, false - DOWN
        internal static bool? UpDownToBool(string strOut)
        {
            // Blank input means DOWN; the nullable return is never null here.
            if (string.IsNullOrWhiteSpace(strOut))
                return false;

            strOut = strOut.ToUpper();
            // Anything starting with "U" in any case, such as "up" or "Upper", is UP; everything
            // else is DOWN.
            return strOut.StartsWith("U");
        }

        #endregion

        #region Algo Time

        /// <summary>
        /// Sorts an ObservableCollection in place. A sorted copy is built, then each item is moved
        /// to its target index, so bound views see Move notifications instead of a replaced
        /// collection. Each step uses IndexOf, a linear search.
        /// </summary>
        public static void Sort<T>(this System.Collections.ObjectModel.ObservableCollection<T> collection, Comparison<T> comparison)
        {
            var sortableList = new List<T>(collection);
            sortableList.Sort(comparison);

            for (int i = 0; i < sortableList.Count; i++)
            {
                collection.Move(collection.IndexOf(sortableList[i]), i);
            }
        }

        /// <summary>
        /// When the APLUG_12HR setting is true this returns the 24-hour pattern; otherwise it
        /// returns the 12-hour pattern ending in AM or PM.
        /// </summary>
        public static string GetTimeFormat() {
            
            if (AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_TIME_FORM, false))
                return AlgoConstant.STD_24HR_FORMAT;
            
            return AlgoConstant.STD_TIME_FORMAT;
        }
        
        /// <summary>
        /// Formats Unix seconds as an Indian-zone time of day; zero or negative input gives an
        /// empty string. An empty format falls back to GetTimeFormat, so the result follows the
        /// user's clock setting.
        /// </summary>
        public static string algoUtil_GetTimeFromUnixTime(long lValue, string strFormat = null) {
            
            if (lValue <= 0) return string.Empty;

            DateTime mTime = NorenPlugin.GeneralConvertor.FromUnixTime(lValue);
            mTime = TimeZoneInfo.ConvertTimeFromUtc(mTime, NorenPlugin.GeneralConvertor.INDIAN_ZONE);

            if (string.IsNullOrEmpty(strFormat))
                strFormat = GetTimeFormat();

            return mTime.ToString(strFormat);
        }


        /// <summary>
        /// Turns Unix seconds into an Indian-zone time on today's date, so only the time of day is
        /// kept. Zero or negative input gives the current time rather than an empty value.
        /// </summary>
        public static DateTime algoUtil_GetDTimeFromUnixTime(long lValue)
        {
            if (lValue <= 0) return DateTime.Now;

            DateTime mTime = NorenPlugin.GeneralConvertor.FromUnixTime(lValue);
            mTime = TimeZoneInfo.ConvertTimeFromUtc(mTime, NorenPlugin.GeneralConvertor.INDIAN_ZONE);

            UpdateDateToToday(ref mTime);

            return mTime;
        }

        /// <summary>
        /// Parses a typed time in either the 12-hour ":AM/PM" form or the 24-hour form.
        /// Single-digit parts are padded first, e.g. "9:5:0:AM" becomes "09:05:00:AM" and "14:0:0"
        /// becomes "14:00:00". Empty input returns null; text that fits neither form throws.
        /// </summary>
        public static object GetDateTimeFromStr(string strIn)
        {
            object mTime = null;
            if (string.IsNullOrEmpty(strIn))
                return null;

            var tempFormat = strIn.Split(':');

            if (tempFormat != null && tempFormat.Length > 2)
            {
                // With four parts the last one is the AM or PM marker, so it is left out of the
                // padding.
                int iLen = tempFormat.Length == 4 ? tempFormat.Length - 1 : tempFormat.Length;
                for (int i = 0; i < iLen; i++)
                {
                    if (tempFormat[i].Length == 1)
                        tempFormat[i] = "0" + tempFormat[i];
                }
                // Strings with fewer than three parts are not padded and then fail both parses.
                strIn = String.Join(":", tempFormat);
            }

            bool fExit = false;
            try
            {
                mTime = DateTime.ParseExact(strIn, AlgoConstant.STD_TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                fExit = true;
            }
            if (fExit)
            {
                fExit = false;
                try
                {
                    mTime = DateTime.ParseExact(strIn, AlgoConstant.STD_24HR_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    fExit = true;
                }
            }

            // The throw is what FillExtExecutionParam catches to show its time-format toast.
            if (fExit)
                throw new Exception("Invalid DateTime format");

            return mTime;
        }

        /// <summary>
        /// Stamps a basket request with the current Unix seconds and a sub-second part in
        /// nanoseconds. The nanoseconds are the millisecond digits beyond the seconds digits, times
        /// 1,000,000; e.g. milliseconds ending in "123" give 123000000. The executor's user, when
        /// present, is also copied to the request.
        /// </summary>
        public static void UpdateTimeStamp(OmsProtos.BasketOrderParams obsktOrdParm)
        {
            if (obsktOrdParm == null)
                return;

            long lSec = DateTimeOffset.Now.ToUnixTimeSeconds();
            long llong = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            var str_nsec_val = llong.ToString().Substring(lSec.ToString().Length);
            llong = long.Parse(str_nsec_val) * 1000000;

            // The request goes out under the executor's user, so the two ids always agree when an
            // executor is attached.
            if (obsktOrdParm.Algoexec != null)
                obsktOrdParm.UserId = obsktOrdParm.Algoexec.UserId;

            obsktOrdParm.NorenTimeStamp = (ulong)lSec;
            obsktOrdParm.NorenNsecs = (ulong)llong;
        }

        /// <summary>
        /// Same stamping as the basket overload, applied to an algo definition.
        /// </summary>
        public static void UpdateTimeStamp(OmsProtos.AlgoDefinition algoDef)
        {
            if (algoDef == null)
                return;

            long lSec = DateTimeOffset.Now.ToUnixTimeSeconds();
            long llong = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            var str_nsec_val = llong.ToString().Substring(lSec.ToString().Length);
            llong = long.Parse(str_nsec_val) * 1000000;

            algoDef.NorenTimeStamp = (ulong)lSec;
            algoDef.NorenNsecs = (ulong)llong;
        }

        #endregion

        #region Algo Validations

        /// <summary>
        /// True only when the text matches the format exactly; with the default, "02:30:00:PM"
        /// passes and "14:30:00" fails.
        /// </summary>
        public static bool IsValidTime(string strTime, string strFormat = AlgoConstant.STD_TIME_FORMAT)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(strTime))
                    return false;

                DateTime.ParseExact(strTime, strFormat, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parses with the given format. Null or bad input returns the current time instead of
        /// throwing, so callers cannot tell a failure from a real value.
        /// </summary>
        public static DateTime ToDateTime(string strTime, string strFormat = AlgoConstant.STD_TIME_FORMAT)
        {
            try
            {
                return DateTime.ParseExact(strTime, strFormat, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Checks a price's range and sign. Failures append a reason to strErr, which callers
        /// detect by comparing it with the label they passed in. A null scrip or empty text returns
        /// false with no reason. Magnitudes beyond 99999999 are invalid, and zero or negative
        /// prices pass only for MCX scrips or DS option types.
        /// </summary>
        public static bool IsValidPrice(string strPrice, NorenPlugin.ScripData scripData, ref string strErr)
        {
            if (scripData == null)
                return false;

            if (string.IsNullOrEmpty(strPrice))
                return false;

            double dTemp = NorenPlugin.GeneralConvertor.GetDoubleValue(strPrice);

            if (dTemp > 99999999 || dTemp < -99999999)
            {
                strErr = strErr + " Invalid";
                return false;
            }

            if (dTemp <= 0)
            {
                if (scripData.Exchange == "MCX")
                    return true;

                if (scripData.OptionType == "DS")
                    return true;

                strErr = strErr + " can not be Zero or Negative";
                return false;
            }

            return true;

        }
        
        /// <summary>
        /// Checks a price against the scrip's tick: the converted price must be a multiple of the
        /// converted tick and may not have more decimals than PreciPoints. For example, if the tick
        /// converts to 5 and 101.23 converts to 10123, 10123 % 5 = 3 and the price is rejected with
        /// a tick-size message. Zero passes once IsValidPrice has allowed it.
        /// </summary>
        public static bool ValidatePriceForTickSize(string strPrice, NorenPlugin.ScripData scripData, ref string strErr)
        {
            if (string.IsNullOrEmpty(strPrice))
                return false;

            if (scripData == null)
                return false;

            if (scripData.TickSize == 0)
                return false;

            if (!IsValidPrice(strPrice, scripData, ref strErr))
                return false;

            double dTemp = NorenPlugin.GeneralConvertor.GetDoubleValue(strPrice);

            // Zero only gets here for MCX or DS scrips, where IsValidPrice accepts it.
            if (dTemp == 0)
                return true;

            if (scripData == null)
                return false;

            if (scripData.TickSize == 0)
                return false;

            long tickSizePaisa = NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(scripData.TickSize, scripData);

            if (NorenPlugin.GeneralConvertor.ConvertRupeesToPaisa(dTemp, scripData) % tickSizePaisa != 0 || Math.Round(dTemp, scripData.PreciPoints) != dTemp)
            {
                strErr = strErr + ": " + dTemp.ToString() + " should be multiple of TickSize: " + scripData.TickSize.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only for text that parses to a positive whole number.
        /// </summary>
        public static bool IsValidQty(string strQty)
        {
            if (string.IsNullOrEmpty(strQty))
                return false;

            if (NorenPlugin.GeneralConvertor.GetLongValue(strQty) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Checks a quantity: it must be positive and, where applicable, a multiple of the lot
        /// size. Scrips with lot size 0, and exchanges that take quantities in lots, skip the
        /// multiple check. For example, lot size 50 and quantity 120 appends ": 120 should be
        /// multiple of LotSize: 50".
        /// </summary>
        public static bool ORD_ValidateQty(string strQty, NorenPlugin.ScripData scripData, ref string strErr)
        {
            if (!IsValidQty(strQty))
            {
                strErr = strErr + " is not Valid";
                return false;
            }

            if (scripData == null)
                return false;

            if (scripData.LotSize == 0)
                return true;

            if (NorenPlugin.ExchangePref.IsExchLoggedInLots(scripData.Exchange))
                return true;

            long lTemp = NorenPlugin.GeneralConvertor.GetLongValue(strQty);

            if (lTemp % scripData.LotSize != 0)
            {
                strErr = strErr + ": " + lTemp.ToString() + " should be multiple of LotSize: " + scripData.LotSize.ToString();
                return false;
            }

            return true;
        }
        #endregion

        #region Validate Algo Entry Params

        /// <summary>
        /// Classifies one price band from its three inputs. Exactly one output is true: all three
        /// filled, all three empty, or a partial set, which counts as invalid.
        /// </summary>
        public static void ValidateSet(string frmPrice, string toPrice, string perc, out bool bAllSet, out bool bInvalidSet, out bool bAllEmpty)
        {
            if (!string.IsNullOrEmpty(frmPrice) && !string.IsNullOrEmpty(toPrice) && !string.IsNullOrEmpty(perc))
            {
                bAllSet = true;
                bInvalidSet = false;
                bAllEmpty = false;
            }
            else if (string.IsNullOrEmpty(frmPrice) && string.IsNullOrEmpty(toPrice) && string.IsNullOrEmpty(perc))
            {
                bAllEmpty = true;
                bAllSet = false;
                bInvalidSet = false;
            }
            else
            {
                bInvalidSet = true;
                bAllEmpty = false;
                bAllSet = false;
            }
        }

        /// <summary>
        /// Validates the item against the algo definition and gathers every problem before
        /// reporting. The checks are target user, soft limit, each parameter by type and circuit
        /// range, price-band completeness, and times. Cross-field checks run only when those pass,
        /// so users see basic errors first. Errors go to a message box or, when bShowErr is false,
        /// into the item's ValidationErr. An algo with no definition passes unchecked.
        /// </summary>
        public static bool ValidateUserInput(AlgoItemData itemData, NorenPlugin.AlgoBasketOrderInfo bluInfo, string strUIAlgoName, bool bShowErr = true)
        {
            if (itemData == null || bluInfo == null)
                return false;

            List<string> listErr = new List<string>();
            var algoDef = AlgoPluginStore.GetAlgoDefinition_AnyVar(strUIAlgoName);
            if (algoDef == null)
                return true;

            var fieldSet = algoDef.FieldSet.Split(',');
            if (fieldSet == null || fieldSet.Length == 0)
                return false;

            #region Validate User Input

            #region Validate Price Range

            // bluInfo.scripInfo must be non-null, because the watch key is built from it at once.
            var scripData = bluInfo.scripInfo;
            double upperPrice = 0;
            double lowerPrice = 0;

            // The watch key is "exchange|token". Missing circuit values stay 0, and IsWithinDPR
            // skips the range check when both are 0.
            string strWatch = scripData.Exchange + "|" + scripData.Token;
            var tempUpper = AlgoPluginStore.uftactions.GetWatchProperty(strWatch, "Upper_Circuit", NorenPlugin.ApiConstants.DataType.Double);
            var tempLower = AlgoPluginStore.uftactions.GetWatchProperty(strWatch, "Lower_Circuit", NorenPlugin.ApiConstants.DataType.Double);

            if (tempUpper != null)
                upperPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(tempUpper.ToString());

            if (tempLower != null)
                lowerPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(tempLower.ToString());
            

            // Only BLB entries demand an explicit target user; other modes resolve the user
            // elsewhere.
            if(bluInfo.algoWinMode == NorenPlugin.ApiConstants.AlgoEntryMode.FromBlb)
            {
                if (string.IsNullOrEmpty(itemData.selectedUser))
                    listErr.Add("Please select Target User");
            }

            ValidateLinePriceSoftLimit(itemData, listErr);

            if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MaxOrdValue))
                ValidateMaxOrdValue(itemData, listErr, scripData);

            // These overloads also check the circuit range (DPR); the overloads with an explicit
            // data type check only format and value.
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.BasePrice, itemData.BasePrice, listErr, scripData, "Base Price", upperPrice, lowerPrice);
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.ExposrPrice, itemData.ExposrPrice, listErr, scripData, "Exposure Price", upperPrice, lowerPrice);
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.GetItDonePrice, itemData.GetItDonePrice, listErr, scripData, "GID Price 1", upperPrice, lowerPrice);
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.GetItDonePrice2, itemData.GetItDonePrice2, listErr, scripData, "GID Price 2", upperPrice, lowerPrice);
            // Price Spread is validated as a price for tick size, but it is not range-checked
            // against the circuit limits.
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.PriceSpread, itemData.PriceSpread, listErr, AlgoConstant.extFieldDataType.Price, scripData, "Price Spread");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.TriggerPrice, itemData.TriggerPrice, listErr, scripData, "Trigger Price", upperPrice, lowerPrice);
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.MaxOrdValue, itemData.MaxOrdValue, listErr, AlgoConstant.extFieldDataType.LongNonZNeg, scripData, "Max Value");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.SliceQty, itemData.SliceQty, listErr, AlgoConstant.extFieldDataType.Qty, scripData, "Slice Qty");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.PauseOrdQty, itemData.PauseOrdQty, listErr, AlgoConstant.extFieldDataType.Qty, scripData, "Pause Qty");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.LiquidQty, itemData.LiquidQty, listErr, AlgoConstant.extFieldDataType.Qty, scripData, "Liquidity Qty");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.OffsetQty, itemData.OffsetQty, listErr, AlgoConstant.extFieldDataType.Qty, scripData, "Offset Qty");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.BlockOrdQty, itemData.BlockOrdQty, listErr, AlgoConstant.extFieldDataType.Qty, scripData, "Block Qty");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.MaxBlockOrdQty, itemData.MaxBlockOrdQty, listErr, AlgoConstant.extFieldDataType.Qty, scripData, "Max Block Qty");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.MaxOrdQty, itemData.MaxOrdQty, listErr, AlgoConstant.extFieldDataType.Qty, scripData, "Max Qty");

            IsExeParamValid(fieldSet, (int)OMSAlgoParams.InitPov, itemData.InitPov, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Initial Partc %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.MaxPov, itemData.MaxPov, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Max Partc %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.MinPov, itemData.MinPov, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Min Partc %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.ModifyPartcPerc, itemData.ModifyPartcPerc, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Modify Partc1 %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.ModifyPartcPerc2, itemData.ModifyPartcPerc2, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Modify Partc2 %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.PriceChangePerc, itemData.PriceChangePerc, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Price Change1 %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.PriceChangePerc2, itemData.PriceChangePerc2, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Price Change2 %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.DiscQtyPerc, itemData.DiscQtyPerc, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "DiscQty %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.PovPerc, itemData.PovPerc, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "POV %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.MaxPovPerc, itemData.MaxPovPerc, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Max POV %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.GetItDonePricePartcPerc, itemData.GetItDonePricePartcPerc, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "GID Partc %");
            // Threshold Factor and Index Price only need to be greater than zero; the 0 to 100
            // rule applies just to the percentage fields.
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.ThresholdPerc, itemData.ThresholdPerc, listErr, AlgoConstant.extFieldDataType.DblNonZNEG, scripData, "Threshold Factor");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.Distribution, itemData.Distribution, listErr, AlgoConstant.extFieldDataType.text, scripData, "Distribution");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.ArrivalAlgoPov, itemData.ArrivalPerc, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Arrival Price %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.MinPovPerc, itemData.MinPovPerc, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Min POV %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.DiffOnMax, itemData.MaxPovPerc1, listErr, AlgoConstant.extFieldDataType.Perc, scripData, "Max POV1 %");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.MaxPovPrice, itemData.MaxPovPrice, listErr, scripData, "Max POV Price", upperPrice, lowerPrice);
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.PausePrice, itemData.PausePrice, listErr, scripData, "Pause Price", upperPrice, lowerPrice);
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.IndexName, itemData.IndexName, listErr, AlgoConstant.extFieldDataType.text, scripData, "Index Name");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.IndexPrice, itemData.IndexPrice, listErr, AlgoConstant.extFieldDataType.DblNonZNEG, scripData, "Index Price");

            // Band rules: a partly filled band is an error. Band 3 needs bands 1 and 2, and band 2
            // needs band 1. Band 1 is needed when the FieldSet flag is "1". Only when those hold
            // are each complete band's prices checked for tick and range and its percent for 0 to
            // 100.
            if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PriceBand))
            {
                ValidateSet(itemData.FrmPrice1, itemData.ToPrice1, itemData.Perc1, out bool bAllSet1, out bool bInvalidSet1, out bool bAllEmpty1);
                ValidateSet(itemData.FrmPrice2, itemData.ToPrice2, itemData.Perc2, out bool bAllSet2, out bool bInvalidSet2, out bool bAllEmpty2);
                ValidateSet(itemData.FrmPrice3, itemData.ToPrice3, itemData.Perc3, out bool bAllSet3, out bool bInvalidSet3, out bool bAllEmpty3);

                if(bInvalidSet1 || bInvalidSet2 || bInvalidSet3)
                {
                    if (bInvalidSet1)
                        listErr.Add("PriceRange1 Incomplete");
                    if (bInvalidSet2)
                        listErr.Add("PriceRange2 Incomplete");
                    if (bInvalidSet3)
                        listErr.Add("PriceRange3 Incomplete");
                }
                else
                {
                    // Band errors go into a separate list so that missing-band errors can stop the
                    // per-value checks before everything is merged into listErr.
                    List<string> secErr = new List<string>();

                    //if All three sets are set, then Range1 && Range2 is mandatory
                    if (bAllSet3)
                    {
                        if (!bAllSet1 || !bAllSet2)
                            secErr.Add("Price Range1 & Range2 is Required");
                    }
                    else if(bAllSet2)
                    {
                        if (!bAllSet1)
                            secErr.Add("Price Range1 is Required");
                    }

                    if(secErr.Count == 0)
                    {
                        if (!bAllSet1 && IsReqField(fieldSet, (int)OMSAlgoParams.PriceBand))
                            secErr.Add("Price Range1 is Required");
                    }

                    if(secErr.Count == 0)
                    {
                        if (bAllSet1)
                        {
                            IsExeParamValid(itemData.FrmPrice1, secErr, scripData, "LowPrice 1", upperPrice, lowerPrice);
                            IsExeParamValid(itemData.ToPrice1, secErr, scripData, "HighPrice 1", upperPrice, lowerPrice);
                            IsExeParamValid(itemData.Perc1, secErr, AlgoConstant.extFieldDataType.Perc, scripData, "POV% 1");
                        }

                        if (bAllSet2)
                        {
                            IsExeParamValid(itemData.FrmPrice2, secErr, scripData, "LowPrice 2", upperPrice, lowerPrice);
                            IsExeParamValid(itemData.ToPrice2, secErr, scripData, "HighPrice 2", upperPrice, lowerPrice);
                            IsExeParamValid(itemData.Perc2, secErr, AlgoConstant.extFieldDataType.Perc, scripData, "POV% 2");
                        }

                        if (bAllSet3)
                        {
                            IsExeParamValid(itemData.FrmPrice3, secErr, scripData, "LowPrice 3", upperPrice, lowerPrice);
                            IsExeParamValid(itemData.ToPrice3, secErr, scripData, "HighPrice 3", upperPrice, lowerPrice);
                            IsExeParamValid(itemData.Perc3, secErr, AlgoConstant.extFieldDataType.Perc, scripData, "POV% 3");
                        }
                    }

                    listErr.AddRange(secErr);
                }
            }

            // Time fields use the Time type: a required time left unset is reported, and an End
            // Time whose time of day has passed is rejected.
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.StartTime, itemData.StartTime, listErr, AlgoConstant.extFieldDataType.Time, scripData, "Start Time");
            IsExeParamValid(fieldSet, (int)OMSAlgoParams.EndTime, itemData.EndTime, listErr, AlgoConstant.extFieldDataType.Time, scripData, "End Time");

            // Start must come before End when both are included and set.
            IsStartTimeEndTimeValid(fieldSet, itemData.StartTime, itemData.EndTime, listErr);

            //uptill now only parent qty and scrip validation is done.
            if (listErr.Count == 0)
            {
                //Relational check
                Validate_Relational(fieldSet, itemData, bluInfo, listErr);
            }

            if(listErr.Count > 0)
            {
                string strLineNo;
                if (bluInfo.bluType == NorenPlugin.ApiConstants.BluType.Basket)
                    strLineNo = bluInfo.BasketId;
                else if (bluInfo.bluType == NorenPlugin.ApiConstants.BluType.BasketLine)
                    strLineNo = bluInfo.BasketId + "-" + bluInfo.LineId;
                else
                    strLineNo = bluInfo.BasketId + "-" + bluInfo.LineId + "-" + bluInfo.SubLineId;

                if (!string.IsNullOrWhiteSpace(bluInfo.BasketId) && bluInfo.BasketId != "0")
                    strLineNo = "[BLU : " + strLineNo + "]\n";
                else
                    strLineNo = string.Empty;

                // The first item gets its star here; Join adds "\n* " before each later item.
                listErr[0] = "* " + listErr[0];
                strLineNo += string.Join("\n* ", listErr);

                // With bShowErr false the text is kept on the item, so batch callers can list
                // errors per row without a dialog.
                if (bShowErr)
                    AlgoPluginStore.uftactions.ShowMessageBox(AlgoPluginStore.algoOrdEntry, "Error Report", strLineNo);
                else
                    itemData.ValidationErr = strLineNo;

                return false;
            }

            #endregion

            #endregion

            return true;
        }

        /// <summary>
        /// Cross-field checks, run after the per-field checks pass. Quantities are compared in
        /// display units: Slice, Pause, Max and Max Block must not exceed the order quantity, and
        /// Max must not exceed Slice, Pause, or Block where those are filled. Prices are compared
        /// with the soft or line price by side. GID, Max POV and Index fields are checked as
        /// groups, and the price bands for order and overlap.
        /// </summary>
        private static void Validate_Relational(string[] fSet, AlgoItemData itemData, NorenPlugin.AlgoBasketOrderInfo bluInfo, List<string> listErr)
        {
            long iPQty = NorenPlugin.GeneralConvertor.GetLongValue(itemData.OrdQty);

            if (IsReqField(fSet, (int)OMSAlgoParams.SliceQty, itemData.SliceQty))
            {
                if (NorenPlugin.GeneralConvertor.GetLongValue(itemData.SliceQty) > iPQty)
                    listErr.Add("Slice Qty exceeds Qty: " + itemData.OrdQty);
            }

            if (IsReqField(fSet, (int)OMSAlgoParams.PauseOrdQty, itemData.PauseOrdQty))
            {
                // The placed quantity is TotQty minus UnPlacedQty; e.g. total 1000 with 600
                // unplaced means 400 placed, so a pause quantity of 300 is rejected.
                if (NorenPlugin.GeneralConvertor.GetLongValue(itemData.PauseOrdQty) > iPQty)
                    listErr.Add("Pause Qty exceeds Qty: " + itemData.OrdQty);
                else if(NorenPlugin.GeneralConvertor.GetLongValue(itemData.PauseOrdQty) < (bluInfo.TotQty - bluInfo.UnPlacedQty))
                    listErr.Add("Pause Qty must be greater than Placed Qty");
            }

            if (IsReqField(fSet, (int)OMSAlgoParams.MaxOrdQty, itemData.MaxOrdQty))
            {
                if (NorenPlugin.GeneralConvertor.GetLongValue(itemData.MaxOrdQty) > iPQty)
                    listErr.Add("Max Qty exceeds Qty: " + itemData.OrdQty);

                //Validate MaxQty and SliceQty
                if (IsReqField(fSet, (int)OMSAlgoParams.SliceQty, itemData.SliceQty))
                {
                    long iSliceQty = NorenPlugin.GeneralConvertor.GetLongValue(itemData.SliceQty);
                    if (NorenPlugin.GeneralConvertor.GetLongValue(itemData.MaxOrdQty) > iSliceQty)
                        listErr.Add($"Max Qty exceeds Slice Qty: {iSliceQty}");
                }

                if (IsReqField(fSet, (int)OMSAlgoParams.PauseOrdQty, itemData.PauseOrdQty))
                {
                    long iPauseQty = NorenPlugin.GeneralConvertor.GetLongValue(itemData.PauseOrdQty);
                    if (NorenPlugin.GeneralConvertor.GetLongValue(itemData.MaxOrdQty) > iPauseQty)
                        listErr.Add($"Max Qty exceeds Pause Qty: {iPauseQty}");
                }
            }

            if (IsReqField(fSet, (int)OMSAlgoParams.MaxBlockOrdQty, itemData.MaxBlockOrdQty))
            {
                if (NorenPlugin.GeneralConvertor.GetLongValue(itemData.MaxBlockOrdQty) > NorenPlugin.GeneralConvertor.GetLongValue(itemData.OrdQty))
                    listErr.Add("Max Block Qty exceeds Algo Qty: " + itemData.OrdQty);

                //Validate Block and Max Block Qty
                if(IsReqField(fSet, (int)OMSAlgoParams.BlockOrdQty, itemData.BlockOrdQty))
                {
                    long iBlockQty = NorenPlugin.GeneralConvertor.GetLongValue(itemData.BlockOrdQty);
                    if (NorenPlugin.GeneralConvertor.GetLongValue(itemData.MaxBlockOrdQty) > iBlockQty)
                        listErr.Add($"Max Block Qty exceeds Block Qty: {iBlockQty}");
                }
            }

            // The reference price is the soft price, otherwise the line price. Comparisons are
            // skipped when neither is entered, or when a market line has a zero price.
            double dPrice = 0;
            bool bValidPriceCompr = true;

            if (! string.IsNullOrEmpty(itemData.SoftPrice))
            {
                dPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.SoftPrice);
            }
            else if (!string.IsNullOrEmpty(itemData.LinePrice))
            {
                dPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.LinePrice);
            }
            else
            {
                bValidPriceCompr = false;
            }

            // For BUY no price may exceed the reference, and for SELL none may fall below it,
            // hence the wording in the messages.
            string strOrdTyp = (bluInfo.TransType == "BUY") ? "greater" : "lesser";
            if (dPrice == 0 && bluInfo.PriceType == "MKT")
                bValidPriceCompr = false;

            if (bValidPriceCompr)
            {
                if (IsReqField(fSet, (int)OMSAlgoParams.GetItDonePrice, itemData.GetItDonePrice))
                {
                    if (!IsPriceInRange(itemData.GetItDonePrice, dPrice, bluInfo.TransType))
                        listErr.Add($"GID Price 1 can not be {strOrdTyp} than Price: {dPrice}");
                }

                if (IsReqField(fSet, (int)OMSAlgoParams.GetItDonePrice2, itemData.GetItDonePrice2))
                {
                    if (!IsPriceInRange(itemData.GetItDonePrice2, dPrice, bluInfo.TransType))
                        listErr.Add($"GID Price 2 can not be {strOrdTyp} than Price: {dPrice}");
                }

                if (IsReqField(fSet, (int)OMSAlgoParams.BasePrice, itemData.BasePrice))
                {
                    if (!IsPriceInRange(itemData.BasePrice, dPrice, bluInfo.TransType))
                        listErr.Add($"Base Price can not be {strOrdTyp} than Price: {dPrice}");
                }

                if (IsReqField(fSet, (int)OMSAlgoParams.ExposrPrice, itemData.ExposrPrice))
                {
                    if (!IsPriceInRange(itemData.ExposrPrice, dPrice, bluInfo.TransType))
                        listErr.Add($"Exposure Price can not be {strOrdTyp} than Price: {dPrice}");
                }

                if (IsReqField(fSet, (int)OMSAlgoParams.TriggerPrice, itemData.TriggerPrice))
                {
                    if (!IsPriceInRange(itemData.TriggerPrice, dPrice, bluInfo.TransType))
                        listErr.Add($"Trigger Price can not be {strOrdTyp} than Price: {dPrice}");
                }

                if (IsReqField(fSet, (int)OMSAlgoParams.MaxPovPrice, itemData.MaxPovPrice))
                {
                    // Max POV Price must also differ from the reference price, so equality is
                    // rejected here.
                    if (!IsPriceInRange(itemData.MaxPovPrice, dPrice, bluInfo.TransType, false))
                        listErr.Add($"Max POV Price can not be {strOrdTyp} than or Equal to Price: {dPrice}");
                }

                if (IsReqField(fSet, (int)OMSAlgoParams.PausePrice, itemData.PausePrice))
                {
                    if (!IsPriceInRange(itemData.PausePrice, dPrice, bluInfo.TransType))
                        listErr.Add($"Pause Price can not be {strOrdTyp} than Price: {dPrice}");
                }

            }

            // With both GID prices, price 1 must be strictly on the better side of price 2; e.g.
            // on a BUY, GID 1 at 99 against GID 2 at 98 is rejected. GID 2 also needs GID 1 and
            // GID Partc %.
            if (IsReqField(fSet, (int)OMSAlgoParams.GetItDonePrice2, itemData.GetItDonePrice2))
            {
                if (IsReqField(fSet, (int)OMSAlgoParams.GetItDonePrice, itemData.GetItDonePrice))
                {
                    if (!IsPriceInRange(itemData.GetItDonePrice, NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.GetItDonePrice2), bluInfo.TransType, false))
                        listErr.Add($"GID Price 1 can not be {strOrdTyp} than or Equal to GID Price 2");
                }

                if (string.IsNullOrWhiteSpace(itemData.GetItDonePrice) || string.IsNullOrWhiteSpace(itemData.GetItDonePricePartcPerc))
                    listErr.Add("With GID Price 2 : GID Price 1 and GID Partc % are mandate");
            }

            if (IsReqField(fSet, (int)OMSAlgoParams.GetItDonePricePartcPerc, itemData.GetItDonePricePartcPerc))
            {
                if (string.IsNullOrWhiteSpace(itemData.GetItDonePrice))
                    listErr.Add("With GID Partc % : GID Price 1 is mandate");
            }

            // Max POV1 % needs Max POV Price and Max POV %. Otherwise a Max POV Price on its own
            // needs both percentages.
            if (IsReqField(fSet, (int)OMSAlgoParams.DiffOnMax, itemData.MaxPovPerc1) &&
                (string.IsNullOrWhiteSpace(itemData.MaxPovPrice) || string.IsNullOrWhiteSpace(itemData.MaxPovPerc)))
            {
                listErr.Add("With Max POV1 % : Max POV Price and Max POV % is mandate");
            }
            else if (IsReqField(fSet, (int)OMSAlgoParams.MaxPovPrice, itemData.MaxPovPrice))
            {
                if (string.IsNullOrWhiteSpace(itemData.MaxPovPerc1) || string.IsNullOrEmpty(itemData.MaxPovPerc))
                    listErr.Add("With Max POV Price : Max POV1 % and Max POV % is mandate");
            }

            //PriceSpread
            if (IsReqField(fSet, (int)OMSAlgoParams.PriceSpread, itemData.PriceSpread))
            {
                // The spread must be non-negative and, when a base price and a reference price
                // exist, no wider than their gap; e.g. a reference of 100 and a base of 98 allow
                // up to 2, so 2.5 is rejected.
                if(NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.PriceSpread) < 0)
                    listErr.Add("Price Spread can not be Negative");
                else if (bValidPriceCompr && IsReqField(fSet, (int)OMSAlgoParams.BasePrice, itemData.BasePrice))
                {
                    if(NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.PriceSpread) > Math.Abs(dPrice - NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.BasePrice)) )
                        listErr.Add("Price Spread can not be greater than difference between Base Price and Line/SoftLimit Price");
                }
            }

            // The initial participation must lie between the minimum and maximum participation,
            // both ends included.
            if (IsReqField(fSet, (int)OMSAlgoParams.InitPov, itemData.InitPov))
            {
                if (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.InitPov) < NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.MinPov))
                    listErr.Add("Initial Partc % should be greater than Min Partc %");

                if (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.InitPov) > NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.MaxPov))
                    listErr.Add("Initial Partc % should be lesser than Max Partc %");
            }

            if (IsReqOrOptional(fSet, (int)OMSAlgoParams.PriceBand))
            {
                bool bSet1 = false;
                bool bSet2 = false;
                bool bSet3 = false;

                // A band with both limits filled is checked against the reference price on the
                // order's side, and its low must not exceed its high.
                if (!string.IsNullOrEmpty(itemData.FrmPrice1) && !string.IsNullOrEmpty(itemData.ToPrice1))
                {
                    if (bValidPriceCompr)
                    {
                        if (!IsPriceInRange(itemData.FrmPrice1, dPrice, bluInfo.TransType))
                            listErr.Add("Low Price1 can not be " + strOrdTyp + " than Price: " + dPrice);

                        if (!IsPriceInRange(itemData.ToPrice1, dPrice, bluInfo.TransType))
                            listErr.Add("High Price1 can not be " + strOrdTyp + " than Price: " + dPrice);
                    }
                    
                    if (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice1) > NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice1))
                        listErr.Add("Low Price1 can not be greater than High Price1");

                    bSet1 = true;
                }

                if (!string.IsNullOrEmpty(itemData.FrmPrice2) && !string.IsNullOrEmpty(itemData.ToPrice2))
                {
                    if (bValidPriceCompr)
                    {
                        if (!IsPriceInRange(itemData.FrmPrice2, dPrice, bluInfo.TransType))
                            listErr.Add("Low Price2 can not be " + strOrdTyp + " than Price: " + dPrice);

                        if (!IsPriceInRange(itemData.ToPrice2, dPrice, bluInfo.TransType))
                            listErr.Add("High Price2 can not be " + strOrdTyp + " than Price: " + dPrice);
                    }

                    if (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice2) > NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice2))
                        listErr.Add("Low Price2 can not be greater than High Price2");

                    bSet2 = true;
                }

                if (!string.IsNullOrEmpty(itemData.FrmPrice3) && !string.IsNullOrEmpty(itemData.ToPrice3))
                {
                    if (bValidPriceCompr)
                    {
                        if (!IsPriceInRange(itemData.FrmPrice3, dPrice, bluInfo.TransType))
                            listErr.Add("Low Price3 can not be " + strOrdTyp + " than Price: " + dPrice);

                        if (!IsPriceInRange(itemData.ToPrice3, dPrice, bluInfo.TransType))
                            listErr.Add("High Price3 can not be " + strOrdTyp + " than Price: " + dPrice);
                    }

                    if (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice3) > NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice3))
                        listErr.Add("Low Price3 can not be greater than High Price3");

                    bSet3 = true;
                }

                //Range2 should be within Range1
                if(bSet1 && bSet2)
                {
                    if( NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice2) >= NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice1) && 
                        NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice2) <= NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice1))
                        listErr.Add("Price Range2 is within Price Range1");
                    else if (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice2) == NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice1) || 
                            NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice2) == NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice1))
                        listErr.Add("Price Range2 is within Price Range1");
                    else if(NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice2) < NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice1))
                    listErr.Add("Low Price2 can not be lesser than High Price1");
                }

                //Range3 should be within Range1
                if (bSet1 && bSet3)
                {
                    if( NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice3) >= NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice1) && 
                        NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice3) <= NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice1))
                        listErr.Add("Price Range3 is within Price Range1");
                    else if (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice3) == NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice1) || 
                            NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice3) == NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice1))
                        listErr.Add("Price Range3 is within Price Range1");
                }

                //Range3 should be within Range2
                if (bSet2 && bSet3)
                {
                    if( NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice3) >= NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice2) && 
                        NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice3) <= NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice2))
                        listErr.Add("Price Range3 is within Price Range2");
                    else if (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice3) == NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice2) || 
                            NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice3) == NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice2))
                        listErr.Add("Price Range3 is within Price Range2");
                    else if (NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.FrmPrice3) < NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.ToPrice2))
                        listErr.Add("Low Price3 can not be lesser than High Price2");
                }
            }

            // A filled index name must resolve through the index map and then needs an index price
            // and a direction. A filled index price without a name gets the same message.
            if(IsReqField(fSet, (int) OMSAlgoParams.IndexName, itemData.IndexName))
            {
                if (GetIndexExchToken(itemData.IndexName, out string strIndexExch, out string _))
                {
                    if (string.IsNullOrWhiteSpace(itemData.IndexPrice) || itemData.IndexUpDown == null)
                        listErr.Add("With Index Name : Index Price and Index Price Direction is mandate");
                }
                else
                    listErr.Add("Index Name is Invalid");
            }
            else if (IsReqField(fSet, (int)OMSAlgoParams.IndexPrice, itemData.IndexPrice))
            {
                if (string.IsNullOrWhiteSpace(itemData.IndexName) || string.IsNullOrWhiteSpace(itemData.IndexPrice) || itemData.IndexUpDown == null )
                    listErr.Add("With Index Name : Index Price and Index Price Direction is mandate");
            }
        }

        /// <summary>
        /// Checks a price against a reference by side: for BUY the input may not be above the
        /// reference, and for any other side it may not be below it. With bAllowEqual false, equal
        /// prices fail as well. For example, BUY with reference 100: 101 fails, and 100 passes
        /// unless equality is disallowed.
        /// </summary>
        private static bool IsPriceInRange(string strInputPrice, double dRefPrice, string transType, bool bAllowEqual = true)
        {
            double dInput = NorenPlugin.GeneralConvertor.GetDoubleValue(strInputPrice);

            if (!bAllowEqual && dInput == dRefPrice)
                return false;

            if(transType == "BUY")
            {
                if (dInput > dRefPrice)
                    return false;
            }
            else
            {
                if (dInput < dRefPrice)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Counts how many of the two times are both included (flag "1" or "3") and set; when both
        /// are, the start must be strictly earlier than the end. Full DateTime values are compared,
        /// dates included.
        /// </summary>
        private static void IsStartTimeEndTimeValid(string[] fSet, DateTime startTime, DateTime endTime, List<string> listErr)
        {
            int iSetCount = 0;
            if (IsReqOrOptional(fSet, (int)OMSAlgoParams.StartTime) && IsTimeSet(startTime))
                iSetCount++;

            if (IsReqOrOptional(fSet, (int)OMSAlgoParams.EndTime) && IsTimeSet(endTime))
                iSetCount++;

            if (iSetCount == 2 && startTime >= endTime)
                listErr.Add("EndTime should be greater than StartTime");
            else if (iSetCount == 2 && startTime == endTime)
                listErr.Add("StartTime and EndTime can not be same");
        }

        /// <summary>
        /// True when the price basis is Fixed or Price Spread, or the quantity basis is Price
        /// Spread; a null definition is false.
        /// </summary>
        public static bool IsFixedPriceType(OmsProtos.AlgoDefinition algoDef)
        {
            if (algoDef == null)
                return false;

            //PriceBsd Fixed, Price_Spread
            //QtyBsd Price_Spread
            if (algoDef.PriceBsd != (int)OMSAlgo_PriceBsd.Fixed && algoDef.PriceBsd != (int)OMSAlgo_PriceBsd.PriceSpread && algoDef.QtyBsd != (int)OMSAlgo_QtyBsd.PriceSpread)
                return false;

            return true;
        }

        /// <summary>
        /// Gets a reference price from the live watch, trying LTP, then settlement price, then
        /// previous close, and using the first non-zero value. Commas are stripped before parsing.
        /// Returns 0 when none is available or the scrip is null.
        /// </summary>
        internal static double GetScripRefPrice(NorenPlugin.ScripData scripData)
        {
            if (scripData == null)
                return 0;

            double dBluPrice = 0;

            string strWatch = scripData.Exchange + "|" + scripData.Token;
            var scripPriceObj = AlgoPluginStore.uftactions.GetWatchProperty(strWatch, "LTP", NorenPlugin.ApiConstants.DataType.String);

            if (scripPriceObj != null)
                dBluPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(scripPriceObj.ToString().Replace(",", ""));

            //SGX before 9AM LTP is not valid
            if (dBluPrice == 0)
            {
                scripPriceObj = AlgoPluginStore.uftactions.GetWatchProperty(strWatch, "SetmntPrice", NorenPlugin.ApiConstants.DataType.String);

                if (scripPriceObj != null)
                    dBluPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(scripPriceObj.ToString().Replace(",", ""));
            }

            if (dBluPrice == 0)
            {
                scripPriceObj = AlgoPluginStore.uftactions.GetWatchProperty(strWatch, "Previous_Close", NorenPlugin.ApiConstants.DataType.String);

                if(scripPriceObj != null)
                    dBluPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(scripPriceObj.ToString().Replace(",", ""));
            }

            return dBluPrice;
        }

        /// <summary>
        /// Returns the reference price for an item: a non-zero soft price, else a non-zero line
        /// price, else the cached refPrice. When all are zero, the scrip's reference price is
        /// fetched and cached on the item, so later calls skip the watch lookup. Errors give 0.
        /// </summary>
        internal static double GetBLURefPrice(AlgoItemData algoItem)
        {
            try
            {
                if (algoItem == null)
                    return 0;

                double dSoftPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(algoItem.SoftPrice);
                double dBLUPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(algoItem.LinePrice);

                if ((!string.IsNullOrEmpty(algoItem.SoftPrice) && !(dSoftPrice == 0)))
                    return dSoftPrice;

                if (dBLUPrice != 0)
                    return dBLUPrice;

                if (algoItem.refPrice != 0)
                    return algoItem.refPrice;

                algoItem.refPrice = GetScripRefPrice(algoItem.curBluInfo.scripInfo);

                return algoItem.refPrice;
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
                return 0;
            }
        }

        #region IsReqField
        /// <summary>
        /// The number overload of IsReqField: an excluded field is false, a non-zero value is true,
        /// and a zero value is true only when the old value was non-zero. That lets clearing a
        /// previously set field still count as a change. An index past the FieldSet is false.
        /// </summary>
        internal static bool IsReqField(string[] fieldSet, int indx, double value, object oldObj)
        {
            double? oldValue = null;
            if (oldObj != null)
                oldValue = double.Parse(oldObj.ToString());

            try
            {
                if (fieldSet == null || indx >= fieldSet.Length)
                    return false;

                if (fieldSet[indx] == AlgoConstant.INT_NOT_REQUIRED)
                    return false;
                else if (value != 0)
                    return true;
                else if (oldValue == null || oldValue == 0)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }

            return true;
        }

        /// <summary>
        /// Checks the soft limit price, and only when one is entered. If the line price is non-zero
        /// or the scrip is DS, a BUY soft price above the line price or a SELL soft price below it
        /// is an error. Next come the tick and validity checks, then the circuit range. Each check
        /// stops at its first error.
        /// </summary>
        internal static void ValidateLinePriceSoftLimit(AlgoItemData itemData, List<string> listErr)
        {
            string strError = string.Empty;
            bool isValidBluPriceForCompr = false;

            if (itemData == null)
                return;

            double dBluPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.LinePrice);
            double dSoftPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(itemData.SoftPrice);

            if(dBluPrice != 0 || itemData.curBluInfo.scripInfo.OptionType == "DS")
                isValidBluPriceForCompr = true;

            if (!string.IsNullOrEmpty(itemData.SoftPrice))
            {
                //BLU
                if(isValidBluPriceForCompr)
                {
                    if (itemData.curBluInfo.TransType == "BUY" && dSoftPrice > dBluPrice)
                    {
                        listErr.Add("SoftLimit Price can not be greater than BLU price : " + dBluPrice);
                        return;
                    }
                    else if (itemData.curBluInfo.TransType == "SELL" && dSoftPrice < dBluPrice)
                    {
                        listErr.Add("SoftLimit Price can not be less than BLU price : " + dBluPrice);
                        return;
                    }
                }

                //SoftPrice
                strError = "Soft Limit Price";

                // ValidatePriceForTickSize appends its reason to the label, so any change to
                // strError means the soft price failed.
                ValidatePriceForTickSize(itemData.SoftPrice, itemData.curBluInfo.scripInfo, ref strError);

                if (strError != "Soft Limit Price")
                {
                    listErr.Add(strError);
                    return;
                }

                double upperPrice = 0;
                double lowerPrice = 0;

                string strWatch = itemData.curBluInfo.scripInfo.Exchange + "|" + itemData.curBluInfo.scripInfo.Token;
                var tempUpper = AlgoPluginStore.uftactions.GetWatchProperty(strWatch, "Upper_Circuit", NorenPlugin.ApiConstants.DataType.Double);
                var tempLower = AlgoPluginStore.uftactions.GetWatchProperty(strWatch, "Lower_Circuit", NorenPlugin.ApiConstants.DataType.Double);

                if (tempUpper != null)
                    upperPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(tempUpper.ToString());

                if (tempLower != null)
                    lowerPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(tempLower.ToString());

                IsWithinDPR(ref listErr, "Soft Limit Price", dSoftPrice, itemData.curBluInfo.scripInfo, upperPrice, lowerPrice);
            }
        }

        /// <summary>
        /// Caps the entered maximum value. A configured default greater than zero is the cap; with
        /// no default, NSE and BSE scrips are capped at 100000000, which the message calls 10 CR.
        /// For example, a default of 5,000,000 rejects 6,000,000. A blank field is not checked.
        /// </summary>
        internal static void ValidateMaxOrdValue(AlgoItemData itemData, List<string> listErr, NorenPlugin.ScripData scripData)
        {
            if (itemData == null || scripData == null)
                return;

            if (string.IsNullOrWhiteSpace(itemData.MaxOrdValue))
                return;

            long lEnteredVal = NorenPlugin.GeneralConvertor.GetLongValue(itemData.MaxOrdValue);

            if (itemData.defSetMaxOrdValue > 0)
            {
                if (lEnteredVal > itemData.defSetMaxOrdValue)
                    listErr.Add("Max Value can not be greater than " + itemData.defSetMaxOrdValue.ToString("N0"));
            }
            else if(scripData.Exchange == "NSE" || scripData.Exchange == "BSE")
            {
                if (lEnteredVal > 100000000)
                    listErr.Add("Max Value can not be greater than 10 CR");
            }
        }

        /// <summary>
        /// Validates one parameter given its FieldSet index and data type. Returns true only when
        /// the field is included, has a value and passes its type checks; excluded fields ("0" or
        /// "2") and blank optional fields return false with no message. Required blanks, disallowed
        /// zeros, and bad quantities, prices, percentages, positives or elapsed end times add
        /// messages. Exceptions are logged and return false.
        /// </summary>
        internal static bool IsExeParamValid(string[] fSet, int iIndx, object objIn, List<string> listErr, AlgoConstant.extFieldDataType dataType, NorenPlugin.ScripData scripData, string strAbt)
        {
            try
            {
                string strIn = string.Empty;

                // A set DateTime becomes the placeholder text "value" so the blank checks below
                // treat set times as entered.
                if (dataType == AlgoConstant.extFieldDataType.Time)
                {
                    if (IsTimeSet((DateTime)objIn))
                        strIn = "value";
                }
                else
                {
                    // Non-string inputs for the other types become null and so count as blank.
                    strIn = objIn as string;
                }

                if (fSet == null || scripData == null)
                    return false;

                if (iIndx >= fSet.Length)
                    return false;

                //NOT INCLUDED
                if (fSet[iIndx] == AlgoConstant.INT_NOT_REQUIRED || fSet[iIndx] == AlgoConstant.INT_FIXEDVALUE)
                    return false;

                //OPTIONAL BUT NOT ENTERED BY USER
                if (string.IsNullOrWhiteSpace(strIn) && fSet[iIndx] == AlgoConstant.INT_OPTIONAL)
                    return false;

                double val = NorenPlugin.GeneralConvertor.GetDoubleValue(strIn);
                bool isOptDS = scripData.OptionType == "DS" ? true : false;

                //REQUIRED BUT INVALID VALUE ENTERED BY USER
                if (fSet[iIndx] == AlgoConstant.INT_REQUIRED)
                {
                    if (string.IsNullOrWhiteSpace(strIn))
                    {
                        listErr.Add(strAbt + " is Required!");
                        return false;
                    }
                    else if (val == 0 && dataType != AlgoConstant.extFieldDataType.Time && dataType != AlgoConstant.extFieldDataType.text)
                    {                     
                        if(dataType == AlgoConstant.extFieldDataType.Price)
                        {
                            if (isOptDS == false)
                            {
                                listErr.Add(strAbt + " can not be 0");
                                return false;
                            }
                        }
                        else
                        {
                            listErr.Add(strAbt + " can not be 0");
                            return false;
                        }
                       
                    }
                }

                // The helpers append to a copy of the label, so a changed copy means an error that
                // is worth reporting.
                if (dataType == AlgoConstant.extFieldDataType.Qty)
                {
                    string strTemp = strAbt;
                    ORD_ValidateQty(strIn, scripData, ref strTemp);
                    if(strTemp != strAbt)
                        listErr.Add(strTemp);                 
                }
                else if(dataType == AlgoConstant.extFieldDataType.Price)
                {
                    string strTemp = strAbt;
                    ValidatePriceForTickSize(strIn, scripData, ref strTemp);
                    if (strTemp != strAbt)
                        listErr.Add(strTemp);
                }
                else if(dataType == AlgoConstant.extFieldDataType.Perc)
                {
                    // Percentages must be above 0 and at most 100: 100 passes, while 0 and 100.5
                    // fail.
                    if (val <= 0 || val > 100)
                    {
                        listErr.Add(strAbt + " must be in Range of 0-100");
                        return false;
                    }
                }
                else if(dataType == AlgoConstant.extFieldDataType.DblNonZNEG)
                {
                    if (val <= 0)
                    {
                        listErr.Add(strAbt + " must be greater than 0");
                        return false;
                    }
                }
                else if (dataType == AlgoConstant.extFieldDataType.LongNonZNeg)
                {
                    if (NorenPlugin.GeneralConvertor.GetLongValue(strIn) <= 0)
                    {
                        listErr.Add(strAbt + " must be greater than 0");
                        return false;
                    }
                }
                else if (dataType == AlgoConstant.extFieldDataType.Time && strAbt == "End Time")
                {
                    if (IsTimeElapsed((DateTime)objIn))
                    {
                        listErr.Add(strAbt + " already elapsed");
                        return false;
                    }
                }
                
            }
            catch(Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the Price checks for a FieldSet parameter and, when they return true, checks the
        /// value against the circuit limits.
        /// </summary>
        internal static void IsExeParamValid(string[] fSet, int iIndx, object objIn, List<string> listErr, NorenPlugin.ScripData scripData, string strAbt, double dUp, double dLow)
        {
            if (IsExeParamValid(fSet, iIndx, objIn, listErr, AlgoConstant.extFieldDataType.Price, scripData, strAbt))
            {
                IsWithinDPR(ref listErr, strAbt, objIn, scripData, dUp, dLow);
            }
        }

        /// <summary>
        /// For band values known to be filled: runs the Price checks without FieldSet rules, then
        /// the circuit-limit check.
        /// </summary>
        internal static void IsExeParamValid(string strInput, List<string> listErr, NorenPlugin.ScripData scripData, string strAbt, double dUp, double dLow)
        {
            if (IsExeParamValid(strInput, listErr, AlgoConstant.extFieldDataType.Price, scripData, strAbt))
            {
                IsWithinDPR(ref listErr, strAbt, strInput, scripData, dUp, dLow);
            }
        }

        /// <summary>
        /// Validates a value known to be present, with no FieldSet rules. Zero is rejected except
        /// for prices on DS scrips. Quantity and price failures are recorded and the method carries
        /// on; percentage failures return false at once.
        /// </summary>
        internal static bool IsExeParamValid(string strInput, List<string> listErr, AlgoConstant.extFieldDataType dataType, NorenPlugin.ScripData scripData, string strAbt)
        {
            bool isValid = true;

            try
            {
                double val = NorenPlugin.GeneralConvertor.GetDoubleValue(strInput);
                bool isOptDS = scripData.OptionType == "DS" ? true : false;

                if (val == 0 && dataType != AlgoConstant.extFieldDataType.Time && dataType != AlgoConstant.extFieldDataType.text)
                {
                    if (dataType == AlgoConstant.extFieldDataType.Price)
                    {
                        if (isOptDS == false)
                        {
                            listErr.Add(strAbt + " can not be 0");
                            return false;
                        }
                    }
                    else
                    {
                        listErr.Add(strAbt + " can not be 0");
                        return false;
                    }

                }

                if (dataType == AlgoConstant.extFieldDataType.Qty)
                {
                    string strTemp = strAbt;
                    ORD_ValidateQty(strInput, scripData, ref strTemp);
                    if (strTemp != strAbt)
                    {
                        listErr.Add(strTemp);
                        isValid = false;
                    }
                }
                else if (dataType == AlgoConstant.extFieldDataType.Price)
                {
                    string strTemp = strAbt;
                    ValidatePriceForTickSize(strInput, scripData, ref strTemp);
                    if (strTemp != strAbt)
                    {
                        listErr.Add(strTemp);
                        isValid = false;
                    }
                }
                else if (dataType == AlgoConstant.extFieldDataType.Perc)
                {
                    if (val <= 0 || val > 100)
                    {
                        listErr.Add(strAbt + " must be in Range of 0-100");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
                isValid = false;
            }

            return isValid;
        }


        /// <summary>
        /// Checks a price against the circuit limits, both ends included. When both limits are 0
        /// (unknown), everything passes. The message shows both limits in the scrip's price format,
        /// e.g. "Base Price is outside DPR [90.00 &lt;-----&gt; 110.00]" for a two-decimal scrip.
        /// </summary>
        internal static bool IsWithinDPR(ref List<string> listErr, string strAbt, object dInput, NorenPlugin.ScripData scripData, double dUp, double dLow)
        {
            double dInputVal = NorenPlugin.GeneralConvertor.GetDoubleValue(dInput.ToString());

            if (dUp == 0 && dLow == 0)
                return true;

            if (dInputVal > dUp || dInputVal < dLow)
            {
                string strFormat = NorenPlugin.GeneralConvertor.GetPriceFormat(scripData);
                string strErr = dLow.ToString(strFormat) + " <-----> " + dUp.ToString(strFormat);
                listErr.Add(strAbt + " is outside DPR [" + strErr + "]");
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when the field is required ("1") or optional ("3"); disabled ("2"), excluded and
        /// out-of-range indexes are false.
        /// </summary>
        internal static bool IsReqOrOptional(string[] fieldSet, int iIndx)
        {
            try
            {
                if (fieldSet != null && iIndx < fieldSet.Length)
                {
                    if (fieldSet[iIndx] == AlgoConstant.INT_REQUIRED || fieldSet[iIndx] == AlgoConstant.INT_OPTIONAL)
                        return true;
                }
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }

            return false;
        }

        /// <summary>
        /// True when the field is not excluded and the user typed something, so a disabled "2"
        /// field with a value also counts and gets sent.
        /// </summary>
        internal static bool IsReqField(string[] fieldSet, int iIndx, string strInput)
        {
            try
            {
                if (fieldSet != null && iIndx < fieldSet.Length)
                {
                    if (fieldSet[iIndx] == AlgoConstant.INT_NOT_REQUIRED)
                        return false;

                    if (!string.IsNullOrWhiteSpace(strInput))
                        return true;
                }
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }

            return false;
        }

        /// <summary>
        /// A tri-state input counts as entered when it is true or false; only null means unset.
        /// </summary>
        internal static bool IsReqField(string[] fieldSet, int iIndx, bool? bInput)
        {
            try
            {
                if (fieldSet != null && iIndx < fieldSet.Length)
                {
                    if (fieldSet[iIndx] == AlgoConstant.INT_NOT_REQUIRED)
                        return false;

                    if (bInput != null)
                        return true;
                }
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }

            return false;
        }

        /// <summary>
        /// A time counts as entered when its time of day is not midnight.
        /// </summary>
        internal static bool IsReqField(string[] fieldSet, int iIndx, DateTime inDtTime)
        {
            try
            {
                if (fieldSet != null && iIndx < fieldSet.Length)
                {
                    if (fieldSet[iIndx] == AlgoConstant.INT_NOT_REQUIRED)
                        return false;

                    if (IsTimeSet(inDtTime))
                        return true;
                }
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }

            return false;
        }

        /// <summary>
        /// Midnight, 00:00:00.000, is the unset marker for times, so a real midnight time reads as
        /// not entered.
        /// </summary>
        public static bool IsTimeSet(DateTime dateTime)
        {
            if (dateTime.TimeOfDay == new DateTime().TimeOfDay)
                return false;

            return true;
        }

        /// <summary>
        /// Compares time of day only, with equality counting as elapsed; the date is ignored, so a
        /// later date with an earlier time still counts as elapsed.
        /// </summary>
        public static bool IsTimeElapsed(DateTime inputTime)
        {
            if (inputTime.TimeOfDay <= DateTime.Now.TimeOfDay)
                return true;

            return false;
        }

        /// <summary>
        /// True only for a required field, flag exactly "1".
        /// </summary>
        internal static bool IsReqField(string[] fieldSet, int indx)
        {
            if (fieldSet != null && indx < fieldSet.Length)
            {
                if (fieldSet[indx] == AlgoConstant.INT_REQUIRED)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// True only for an optional field, flag exactly "3".
        /// </summary>
        internal static bool IsOptionalField(string[] fieldSet, int indx)
        {
            if (fieldSet != null && indx < fieldSet.Length)
            {
                if (fieldSet[indx] == AlgoConstant.INT_OPTIONAL)
                    return true;
            }

            return false;
        }

        #endregion
        #endregion

        /// <summary>
        /// Smart order routing is marked by the exchange codes "BOTH" or "ANY".
        /// </summary>
        public static bool Is_SOR_BLU(string strExch)
        {
            if (strExch == "BOTH" || strExch == "ANY")
                return true;
            
            return false;
        }

        /// <summary>
        /// The cash exchanges NSE and BSE, and their SOR codes, count as cash segment.
        /// </summary>
        public static bool IsCashSeg(string strExch)
        {
            if (strExch == "NSE" || strExch == "BSE" || strExch == "BOTH" || strExch == "ANY")
                return true;

            return false;
        }

        /// <summary>
        /// The UI always shows SOR venues as "ANY"; FillExecutionParam turns a SOR choice back into
        /// "BOTH" on the wire.
        /// </summary>
        public static string ExeVenue_UI_Format(string strExch)
        {
            if (strExch == "BOTH" || strExch == "ANY")
                return "ANY";

            return strExch;
        }

        #region ValidateRetCode

        /// <summary>
        /// Pulls the text between the first left delimiter and the next right delimiter out of a
        /// reply payload, reading one byte per char. For example, bytes spelling X[bad qty] with
        /// '[' and ']' give "bad qty". Returns null when no left delimiter is found or the scan
        /// throws.
        /// </summary>
        public static string GetErrorMsg(byte[] Payload, char LSeparator = '\"', char RSeparator = '\"')
        {
            try
            {
                char[] outArray = new char[512];

                for (int i = 0; i < Payload.Length; i++)
                {
                    if (Payload[i] == LSeparator)
                    {
                        int j = 0;
                        while (Payload[++i] != RSeparator)
                        {
                            outArray[j] = (char)Payload[i];
                            j++;
                        }

                        return new string(outArray, 0, j);
                    }
                }
            }
            catch (Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
            }


            return null;
        }

        /// <summary>
        /// Returns true for an empty payload or a first byte of Success or Unknown; every other
        /// status returns false. For failures, the bracketed text in the payload is shown if
        /// present, otherwise a fixed text for the status code. A "no data" message is not shown.
        /// </summary>
        public static bool CheckForErrCode(byte[] Payload)
        {
            string strErr = string.Empty;

            if (Payload == null || Payload.Length == 0)
                return true;

            char RetStatus = (char)Payload[0];

            if (RetStatus == (char)MsgCode.Success || RetStatus == (char)MsgCode.Unknown)
                return true;

            strErr = GetErrorMsg(Payload, '[', ']');

            if (string.IsNullOrEmpty(strErr) || string.IsNullOrWhiteSpace(strErr))
            {
                if (RetStatus == (byte)MsgCode.Failed)
                    strErr = "Process Down";
                else if (RetStatus == (byte)MsgCode.InvalidInput)
                    strErr = "Invalid Input";
                else if (RetStatus == (byte)MsgCode.Serialize)
                    strErr = "Proto Serialize error";
                else if (RetStatus == (byte)MsgCode.Misc)
                    strErr = "Misc error";
                else if (RetStatus == (byte)MsgCode.NoMarket_Prices)
                    strErr = "Price not found";
                else if (RetStatus == (byte)MsgCode.RM_Down)
                    strErr = "Risk Manager is Down";
                else if (RetStatus == (byte)MsgCode.DB_Down)
                    strErr = "RED is under Reconcilation";
            }

            if (!string.IsNullOrEmpty(strErr) && !string.IsNullOrWhiteSpace(strErr) && strErr != "no data")
            {
                AlgoPluginStore.uftactions.AddLog(strErr, string.Empty, NorenPlugin.ApiConstants.LogMsgType.Alert);
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", strErr);
            }

            return false;
        }

        #endregion

        #region Lib UI Conversion

        /// <summary>
        /// Converts price types between library and UI spelling; only "I" and "LMT IOC" differ, and
        /// everything else passes through.
        /// </summary>
        public static string GetLibUIPriceType(string strInput, bool bIsUI)
        {
            if (string.IsNullOrWhiteSpace(strInput))
                return strInput;

            if(bIsUI)
            {
                if (strInput == AlgoConstant.LIB_LIOC)
                    return AlgoConstant.UI_LIOC;
            }
            else
            {
                if (strInput == AlgoConstant.UI_LIOC)
                    return AlgoConstant.LIB_LIOC;
            }

            return strInput;
        }

        /// <summary>
        /// Converts market types between code and label. Code 1 is "PreAMO" on NSE or BSE and "AMO"
        /// elsewhere; going back, "PreAMO" gives "2" outside NSE or BSE. Unknown values pass
        /// through unchanged.
        /// </summary>
        public static string GetLibUI_MKT_Type(string strInput, bool bIsUI, NorenPlugin.ScripData scripData = null)
        {
            if (string.IsNullOrWhiteSpace(strInput))
                return strInput;

            if (bIsUI)
            {
                if (strInput == "0")
                    return "Normal";
                else if (strInput == "1")
                    return (scripData != null && scripData.Exchange != "NSE" && scripData.Exchange != "BSE") ? "AMO" : "PreAMO";
                else if(strInput == "2")
                    return "AMO";
            }
            else
            {
                if (strInput == "Normal")
                    return "0";
                else if (strInput == "PreAMO")
                    return (scripData != null && scripData.Exchange != "NSE" && scripData.Exchange != "BSE") ? "2" : "1";
                else if(strInput == "AMO")
                    return "2";
            }

            return strInput;
        }

        /// <summary>
        /// Direction flags are inverted on the wire: a false flag shows as "UP" and a true one as
        /// "DOWN"; going back, "UP" gives "false" and any other text gives "true".
        /// </summary>
        public static string GetLibUI_Direction(string strInput, bool bIsUI)
        {
            if (bIsUI)
                return !NorenPlugin.GeneralConvertor.GetBoolValue(strInput) ?  "UP" : "DOWN"; 
            else
                return strInput == "UP" ? "false" : "true";
        }

        /// <summary>
        /// Offset basis: "0" is Absolute and any other code is Tick; going back, any text other
        /// than "Absolute" gives "1".
        /// </summary>
        public static string GetLibUI_OffsetBased(string strInput, bool bIsUI)
        {
            if (bIsUI)
            {
                return strInput == "0" ? "Absolute" : "Tick";
            }
            else
            {
                return strInput == "Absolute" ? "0" : "1";
            }
        }

        /// <summary>
        /// End modify event: "2" is Tick and any other code is Timer; going back, Tick gives "2"
        /// and anything else "3".
        /// </summary>
        public static string GetLibUI_EndModEvent(string strInput, bool bIsUI)
        {
            if (bIsUI)
            {
                return strInput == "2" ? "Tick" : "Timer";
            }
            else
            {
                return strInput == "Tick" ? "2" : "3";
            }
        }

        /// <summary>
        /// End order tick type: "0" is BB/BS, "1" is Volume and anything else LTP, with the same
        /// fallback going back to "2".
        /// </summary>
        public static string GetLibUI_EndOrdTickType(string strInput, bool bIsUI)
        {
            if (bIsUI)
            {
                if(strInput == "0")
                    return "BB/BS";
                else if (strInput == "1")
                    return "Volume";

                return "LTP";
            }
            else
            {
                if (strInput == "BB/BS")
                    return "0";
                else if (strInput == "Volume")
                    return "1";

                return "2";
            }
        }

        #endregion

        #region BLU & AlgoInfo

        /// <summary>
        /// An order with a running executor reports that executor's total in display units;
        /// otherwise its unallocated quantity. Null arguments give 0.
        /// </summary>
        public static long GetOrdQty(NorenPlugin.AlgoBasketOrderInfo basketOrder, NorenPlugin.ScripData scripData)
        {
            if (basketOrder == null || scripData == null)
                return 0;

            if(basketOrder.AlgoExeInfo != null)
            {
                return NorenPlugin.GeneralConvertor.GetDisplayQty(basketOrder.AlgoExeInfo.TotalOrdQty, scripData);
            }

            return basketOrder.UnAlocQty;
        }
        
        /// <summary>
        /// Only a running executor has an algo price, converted back to rupees; otherwise the
        /// result is empty.
        /// </summary>
        public static string GetAlgoPrice(NorenPlugin.AlgoBasketOrderInfo basketOrder, NorenPlugin.ScripData scripData)
        {
            if (basketOrder == null || scripData == null)
                return string.Empty;

            if (basketOrder.AlgoExeInfo != null)
            {
                return NorenPlugin.GeneralConvertor.ConvertPaisaToRupees(basketOrder.AlgoExeInfo.PriceToFill, scripData).ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Normalises a soft price for the form: blank, zero (treated as not applicable), or
        /// magnitudes beyond 99999999 give an empty string. Other values are reprinted as a double,
        /// e.g. "250.50" becomes "250.5".
        /// </summary>
        internal static string GetValidSoftPrice(string strSoft)
        {
            if (string.IsNullOrWhiteSpace(strSoft))
                return string.Empty;

            try
            {
                double dTempPrice = NorenPlugin.GeneralConvertor.GetDoubleValue(strSoft);

                //NA
                if (dTempPrice == 0)
                    return string.Empty;

                if (dTempPrice > 99999999 || dTempPrice < -99999999)
                    return string.Empty;

                return dTempPrice.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reformats a price with the scrip's display precision; empty text or a missing scrip is
        /// returned as is.
        /// </summary>
        internal static string FormatPricePreci(string strPrice, NorenPlugin.ScripData scripData)
        {
            if(string.IsNullOrEmpty(strPrice) || scripData == null)
                return strPrice;

            return NorenPlugin.GeneralConvertor.GetDoubleValue(strPrice).ToString(NorenPlugin.GeneralConvertor.GetPriceFormat(scripData));
        }

        /// <summary>
        /// True for the three FIX basket logic codes listed; other logic values are not FIX algo
        /// sources.
        /// </summary>
        internal static bool IsFixAlgoSrc(string basketLogic)
        {
            if (basketLogic == AlgoConstant.NT_FIX_DMA_ALGO || basketLogic == AlgoConstant.NT_FIX_1TOUCH_ALGO || basketLogic == AlgoConstant.NT_FIX_WORKED_ALGO)
                return true;

            return false;
        }

        /// <summary>
        /// Writes one CSV header file per algo into a folder the user picks. Each header is the
        /// common columns followed by a column for every parameter the definition marks required or
        /// optional, always in the same order. An empty selection exports every algo name after
        /// InitAlgoChildParamsForUpload has loaded them. Algos without a definition or FieldSet are
        /// skipped, and any failure stops the export without the success toast.
        /// </summary>
        public static void CreateAlgoDefTemplate(string strSelAlgo = "")
        {
            List<string> lstAlgo = new List<string>();

            if(string.IsNullOrEmpty(strSelAlgo))
            {
                AlgoPluginStore.InitAlgoChildParamsForUpload();
                lstAlgo.AddRange(AlgoPluginStore.algoNames);
            }
            else
            {
                lstAlgo.Add(strSelAlgo);
            }

            if (lstAlgo.Count == 0)
                return;

            string strOutDir = string.Empty;

            using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                fbd.Description = "Create Algo Basket Templates";
                // Cancelling the dialog leaves SelectedPath empty, which ends the export below.
                fbd.ShowDialog();
                strOutDir = fbd.SelectedPath;
            }

            if (string.IsNullOrEmpty(strOutDir))
                return;

            var lstCommCol = GetPresetComnColumns();

            try
            {
                foreach (var obj in lstAlgo)
                {
                    List<string> lstAlgoCol = new List<string>();
                    // The common columns are copied into each algo's list, so columns added for
                    // one algo never reach another.
                    lstAlgoCol.AddRange(lstCommCol);

                    var algoDef = AlgoPluginStore.GetAlgoDefinition_AnyVar(obj);
                    if(algoDef != null && ! string.IsNullOrEmpty(algoDef.FieldSet))
                    {
                        var fieldSet = algoDef.FieldSet.Split(',');
                        if (fieldSet == null || fieldSet.Length == 0)
                            continue;

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MktType))
                            lstAlgoCol.Add("MKT Type");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.StartTime))
                            lstAlgoCol.Add("Start Time");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.EndTime))
                            lstAlgoCol.Add("End Time");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.DiscQtyPerc))
                            lstAlgoCol.Add("DiscQty %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.SliceQty))
                            lstAlgoCol.Add("Slice Qty");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.ExposrPrice))
                            lstAlgoCol.Add("Exposure Price");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.TriggerPrice))
                            lstAlgoCol.Add("Trigger Price");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.ArrivalAlgoPov))
                            lstAlgoCol.Add("Arrival Price %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.IndexName))
                            lstAlgoCol.Add("Index Name");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.IndexUpDown))
                            lstAlgoCol.Add("Index Price Direction");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.IndexPrice))
                            lstAlgoCol.Add("Index Price");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PovPerc))
                            lstAlgoCol.Add("POV %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MaxPovPerc))
                            lstAlgoCol.Add("Max POV %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MinPovPerc))
                            lstAlgoCol.Add("Min POV %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.DiffOnMax))
                            lstAlgoCol.Add("Max POV1 %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MaxPovPrice))
                            lstAlgoCol.Add("Max POV Price");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PriceSpread))
                            lstAlgoCol.Add("Price Spread");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.BasePrice))
                            lstAlgoCol.Add("Base Price");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.Distribution))
                            lstAlgoCol.Add("Distribution");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.LiquidQty))
                            lstAlgoCol.Add("Liquidity Qty");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.OffsetQty))
                            lstAlgoCol.Add("Offset Qty");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.ThresholdPerc))
                            lstAlgoCol.Add("Threshold Factor");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.BlockOrdQty))
                            lstAlgoCol.Add("Block Qty");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MaxBlockOrdQty))
                            lstAlgoCol.Add("Max Block Qty");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.GetItDonePrice))
                            lstAlgoCol.Add("GID Price 1");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.GetItDonePrice2))
                            lstAlgoCol.Add("GID Price 2");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.GetItDonePricePartcPerc))
                            lstAlgoCol.Add("GID Partc %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PauseOrdQty))
                            lstAlgoCol.Add("Pause Qty");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PausePrice))
                            lstAlgoCol.Add("Pause Price");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MaxOrdQty))
                            lstAlgoCol.Add("Max Qty");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MaxOrdValue))
                            lstAlgoCol.Add("Max Value");

                        // A price-band algo always gets all nine band columns, even if only band 1
                        // is used.
                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PriceBand))
                        {
                            lstAlgoCol.Add("Low Price 1");
                            lstAlgoCol.Add("High Price 1");
                            lstAlgoCol.Add("POV % 1");

                            lstAlgoCol.Add("Low Price 2");
                            lstAlgoCol.Add("High Price 2");
                            lstAlgoCol.Add("POV % 2");

                            lstAlgoCol.Add("Low Price 3");
                            lstAlgoCol.Add("High Price 3");
                            lstAlgoCol.Add("POV % 3");
                        }
                            
                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.InitPov))
                            lstAlgoCol.Add("Initial Partc %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MinPov))
                            lstAlgoCol.Add("Min Partc %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.MaxPov))
                            lstAlgoCol.Add("Max Partc %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PriceUpDown))
                            lstAlgoCol.Add("Price State 1");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PriceChangePerc))
                            lstAlgoCol.Add("Price Change1 %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.ModifyUpDown))
                            lstAlgoCol.Add("Modify Partc State 1");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.ModifyPartcPerc))
                            lstAlgoCol.Add("Modify Partc1 %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PriceUpDown2))
                            lstAlgoCol.Add("Price State 2");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.PriceChangePerc2))
                            lstAlgoCol.Add("Price Change2 %");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.ModifyUpDown2))
                            lstAlgoCol.Add("Modify Partc State 2");

                        if (IsReqOrOptional(fieldSet, (int)OMSAlgoParams.ModifyPartcPerc2))
                            lstAlgoCol.Add("Modify Partc2 %");

                        string strData = string.Join(",", lstAlgoCol);
                        // WriteAllText replaces any existing file with the same algo name in that
                        // folder.
                        System.IO.File.WriteAllText(string.Format(strOutDir + "\\" + obj + ".csv"), strData);
                    }
                }
               
            }
            catch(Exception ex)
            {
                AlgoPluginStore.uftactions.NPlugShow_DebugMessage(ex);
                return;
            }

            // The toast is shown only when no exception occurred, even if some algos were skipped.
            AlgoPluginStore.uftactions.ShowToastMessage("Algo Templates exported");
        }

        /// <summary>
        /// Columns every template starts with, ahead of the algo-specific ones; their order is the
        /// column order of the CSV.
        /// </summary>
        private static List<string> GetPresetComnColumns()
        {
            return new List<string>()
            {
                "Exchange",
                "ExeVenue",
                "Instr",
                "Symbol",
                "OptionType",
                "Strike",
                "ExpDate",
                "OwnerId",
                "AccountId",
                "BUY/SELL",
                "CustFirm",
                "OrderType",
                "Duration",
                "Qty",
                "Price",
                "Remarks",
                "SoftPrice",
                "AlgoVariant",
                "TarSubId",
                "SenderCompId"
            };
        }

        #endregion

        #region UDF

        #region DateTime AlgoUtil

        /// <summary>
        /// Fits a calculated quantity to the lot size. Below one lot it becomes one lot; otherwise
        /// it is rounded down to a multiple. For example, with lot size 50, 30 becomes 50, 120
        /// becomes 100 and 150 stays. Zero, negative quantities, a null scrip and a lot size of 0
        /// are left unchanged.
        /// </summary>
        internal static void RoundOffToLotSize(ref long lCalcQty, NorenPlugin.ScripData scripInfo)
        {
            if (lCalcQty <= 0 || scripInfo == null || scripInfo.LotSize == 0)
                return;

            if (lCalcQty < scripInfo.LotSize)
                lCalcQty = scripInfo.LotSize;
            else if (lCalcQty % scripInfo.LotSize == 0)
                return;
            else
                lCalcQty = lCalcQty - (lCalcQty % scripInfo.LotSize);
        }

        #endregion

        #region Index Functions
        /// <summary>
        /// Finds the index name under the key "exchange|token" in the index map; an unknown pair or
        /// empty input gives an empty string.
        /// </summary>
        internal static string GetIndexName(string indexExchSeg, string indexToken)
        {
            if (string.IsNullOrEmpty(indexExchSeg) || string.IsNullOrEmpty(indexToken))
                return string.Empty;

            var dictKey = indexExchSeg + "|" + indexToken;
            if (AlgoPluginStore.indexMap.ContainsKey(dictKey))
                return AlgoPluginStore.indexMap[dictKey].indexName;

            return string.Empty;
        }

        /// <summary>
        /// Reverse of GetIndexName by a linear scan that stops at the first index with that name.
        /// On failure both outputs stay empty and the result is false.
        /// </summary>
        internal static bool GetIndexExchToken(string strIndexName, out string indexExchSeg, out string indexToken)
        {
            indexExchSeg = string.Empty;
            indexToken = string.Empty;

            if (string.IsNullOrEmpty(strIndexName))
                return false;

            foreach(var kp in AlgoPluginStore.indexMap)
            {
                if (kp.Value.indexName == strIndexName)
                {
                    indexExchSeg = kp.Value.indexExch;
                    indexToken = kp.Value.indexToken;
                    return true;
                }
            }

            return false;
        }

        #endregion
        #endregion

    }
}
