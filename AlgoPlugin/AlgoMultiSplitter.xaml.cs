/*
 * Splits one or more algo order lines into per-venue lines and puts those lines into the order
 * entry grid in place of the originals. The window creates a MultiSplitterVm as its DataContext,
 * and the caller passes in the lines through LoadBluToSplit, which must run before any quantity is
 * typed. Typing into a percentage box or a quantity box fills the matching BSE field and clears
 * the other mode's fields. The Split command runs CheckInput, which validates the inputs and
 * builds an original-to-splits dictionary through the two GetAlgoItemDataCopy overloads.
 * OnClickSplit then swaps those splits into AlgoPluginStore.algoOrdEntryVm.multiLineItems and
 * closes the window.
 */
using AlgoPlugin.Store;
using NorenPlugin;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ApiConstants = NorenPlugin.ApiConstants;

namespace AlgoPlugin
{
    /// <summary>
    /// Interaction logic for AlgoMultiSplitter.xaml
    /// </summary>
    public partial class AlgoMultiSplitter : UFT_Window
    {
        /// <summary>
        /// The same instance is the window's DataContext, so the XAML bindings and LoadBluToSplit
        /// both work on this one view model.
        /// </summary>
        private MultiSplitterVm vModel;

        public AlgoMultiSplitter() : base()
        {
            InitializeComponent();

            // Assign a view model for our Business Logic and Behaviour
            this.DataContext = vModel = new MultiSplitterVm(this);
            // PreviewKeyDown tunnels from the window down to the focused control, so Escape closes
            // the dialog even while an edit box has focus.
            this.PreviewKeyDown += HandleEsc;
        }

        /// <summary>
        /// A null list is ignored, but a non-null list must hold at least one line, because
        /// LoadItems reads the first entry whenever only one line is passed.
        /// </summary>
        internal void LoadBluToSplit(List<AlgoItemData> toSplit)
        {
            if (toSplit == null)
                return;

            vModel.LoadItems(toSplit);
        }

        /// <summary>
        /// Closes on the key-down of Escape only, and is virtual so a derived window can change the
        /// behaviour.
        /// </summary>
        public virtual void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.IsDown)
                this.Close();
        }
    }

    /// <summary>
    /// Keeps a reference to its window so it can focus the NSE percentage box after loading and
    /// close the window after a successful split.
    /// </summary>
    public class MultiSplitterVm : AlgoBaseVM
    {
        AlgoMultiSplitter targetWin;
        /// <summary>
        /// true- split Qty in % of TotalQty. false - % in Qty remaining to place
        /// </summary>
        bool bPercOnTotQty;
        /// <summary>
        /// Set by LoadItems; the quantity-mode setter and checks read only the first entry's
        /// MaxQtyToPlace.
        /// </summary>
        List<AlgoItemData> itemsToSplit;

        public MultiSplitterVm(AlgoMultiSplitter win)
        {
            targetWin = win;

            // Bound to the Split & Load button; the command parameter is ignored.
            cmdSplit = new RelayCommand(() =>
            {
                OnClickSplit();
            });
            //True means Applying Split on Total Order Qty
            //False means applying Split on Balance Qty Left to Place
            bPercOnTotQty = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_PERC_ON_TOTQTY, false);
        }

        #region  UI Elements
        RelayCommand _cmdSplit;
        public RelayCommand cmdSplit
        {
            get
            {
                return _cmdSplit;
            }
            set
            {
                if (_cmdSplit == value)
                {
                    return;
                }

                _cmdSplit = value;
                OnPropertyChanged("cmdSplit");
            }
        }

        bool _bMultiLines = false;      //two items are visible only if multilines are selected for Split!
        public bool bMultiLines
        {
            get
            {
                return _bMultiLines;
            }
            set
            {
                if (_bMultiLines == value)
                {
                    return;
                }

                _bMultiLines = value;
                OnPropertyChanged("bMultiLines");
            }
        }

        /// <summary>
        /// Starts checked; while set, any quantity left after the NSE and BSE splits becomes an
        /// extra line with the venue "ANY".
        /// </summary>
        bool _bChkIncludeAny = true;
        public bool bChkIncludeAny
        {
            get
            {
                return _bChkIncludeAny;
            }
            set
            {
                if (_bChkIncludeAny == value)
                {
                    return;
                }

                _bChkIncludeAny = value;
                OnPropertyChanged("bChkIncludeAny");
            }
        }

        /// <summary>
        /// For display only, and filled by LoadItems only when a single line is loaded.
        /// </summary>
        long _lTotalQty;
        public long lTotalQty
        {
            get
            {
                return _lTotalQty;
            }
            set
            {
                if (_lTotalQty == value)
                {
                    return;
                }

                _lTotalQty = value;
                OnPropertyChanged("lTotalQty");
            }
        }

        /// <summary>
        /// For display only; LoadItems shows UnPlacedQty here when the line's UnAlocQty is zero.
        /// </summary>
        long _lUnAlocQty;
        public long lUnAlocQty
        {
            get
            {
                return _lUnAlocQty;
            }
            set
            {
                if (_lUnAlocQty == value)
                {
                    return;
                }

                _lUnAlocQty = value;
                OnPropertyChanged("lUnAlocQty");
            }
        }

        /// <summary>
        /// Follows the total-quantity setting for a single line and feeds the XAML bindings that
        /// collapse the header groups.
        /// </summary>
        bool _bShowTotQty = false;
        public bool bShowTotQty
        {
            get
            {
                return _bShowTotQty;
            }
            set
            {
                if (_bShowTotQty == value)
                {
                    return;
                }

                _bShowTotQty = value;
                OnPropertyChanged("bShowTotQty");
            }
        }

        string p_percNSEQtyIn;
        public string percNSEQtyIn
        {
            get
            {
                return p_percNSEQtyIn;
            }
            set
            {
                // The early return on an unchanged value stops the round trip when the binding
                // writes back the same text.
                if (string.Equals(p_percNSEQtyIn, value))
                {
                    return;
                }
                p_percNSEQtyIn = value;
                OnPropertyChanged("percNSEQtyIn");

                // Returning on blank input matters because OrdNSEQty's setter clears this field,
                // and clearing it must not clear the quantity fields in turn.
                if (string.IsNullOrWhiteSpace(p_percNSEQtyIn))
                    return;

                double dAmountInper = GeneralConvertor.GetDoubleValue(p_percNSEQtyIn);
                // Both quantity boxes are cleared before the range check, so even an out-of-range
                // percentage discards quantities already typed and moves the dialog into
                // percentage mode.
                OrdNSEQty = OrdBSEQty = string.Empty;

                if (dAmountInper > 100 || dAmountInper < 0)
                    return;

                // BSE % is filled with the complement: an NSE entry of 30 sets BSE % to "70". The
                // user may still lower BSE % by hand, and the gap then goes to ANY.
                percBSEQtyIn = (100 - dAmountInper).ToString();
            }
        }

        string p_OrdNSEQty = null;
        public string OrdNSEQty
        {
            get
            {
                return p_OrdNSEQty;
            }
            set
            {
                if (string.Equals(p_OrdNSEQty, value))
                {
                    return;
                }
                p_OrdNSEQty = value;
                OnPropertyChanged("OrdNSEQty");

                if (string.IsNullOrWhiteSpace(p_OrdNSEQty))
                    return;

                double dAmountQty = GeneralConvertor.GetDoubleValue(p_OrdNSEQty);

                // Typing an NSE quantity clears both percentage boxes, which moves CheckInput into
                // quantity mode for a single line.
                percNSEQtyIn = percBSEQtyIn = string.Empty;

                // Reads itemsToSplit, so LoadItems must already have run. Values above the first
                // line's MaxQtyToPlace or below zero leave the BSE quantity untouched.
                if (dAmountQty > itemsToSplit[0].curBluInfo.MaxQtyToPlace)
                    return;

                if (dAmountQty < 0)
                    return;

                // With MaxQtyToPlace 500 and an NSE entry of 200, BSE is filled with "300".
                OrdBSEQty = (itemsToSplit[0].curBluInfo.MaxQtyToPlace - dAmountQty).ToString();
            }
        }

        string _percBSEQtyIn;
        /// <summary>
        /// Has no side effects, unlike the NSE setter, so editing BSE % never changes NSE %.
        /// </summary>
        public string percBSEQtyIn
        {
            get
            {
                return _percBSEQtyIn;
            }
            set
            {
                if (string.Equals(_percBSEQtyIn, value))
                {
                    return;
                }
                _percBSEQtyIn = value;
                OnPropertyChanged("percBSEQtyIn");
            }
        }

        string p_OrdBSEQty = null;
        /// <summary>
        /// Has no side effects; a hand-edited BSE quantity is checked only when Split is pressed.
        /// </summary>
        public string OrdBSEQty
        {
            get
            {
                return p_OrdBSEQty;
            }
            set
            {
                if (string.Equals(p_OrdBSEQty, value))
                {
                    return;
                }
                p_OrdBSEQty = value;
                OnPropertyChanged("OrdBSEQty");
            }
        }
        #endregion

        /// <summary>
        /// A null list leaves the dialog unchanged. Passing more than one line turns on multi-line
        /// mode, where only percentages are used and the total and unallocated header values stay
        /// unset.
        /// </summary>
        internal void LoadItems(List<AlgoItemData> toSplit)
        {
            if (toSplit == null)
                return;

            itemsToSplit = toSplit;
            bMultiLines = toSplit.Count > 1;

            if (!bMultiLines)
            {
                bShowTotQty = bPercOnTotQty;
                lTotalQty = toSplit[0].curBluInfo.TotQty;
                // If UnAlocQty is 0 and UnPlacedQty is 150, the header shows 150.
                lUnAlocQty = toSplit[0].curBluInfo.UnAlocQty == 0 ? toSplit[0].curBluInfo.UnPlacedQty : toSplit[0].curBluInfo.UnAlocQty;
            }

            //Set focus to NSE % field
            targetWin.PercNseQtyTxt.Focus();
        }

        //When clicked on Split, we create the Splits for all the ToSplit items, and copy the results to bluSpecificItems
        //bluSpecificItems is a dictionary with, key: ToSplitItem and Value: List of its Splits
        //When user hits Place then only we split in ParentBLUs, so that the processing is done only once.
        void OnClickSplit()
        {
            // On failure CheckInput has already shown an error message, and the window stays open
            // so the user can correct the input.
            if (CheckInput(out Dictionary<AlgoItemData, List<AlgoItemData>> bluSpecificItems, out ObservableCollection<AlgoItemData> overAllBlu))
            {
                //bluSpecificItems -> Dictionary<AlgoItemData, List<AlgoItemData>>     //BluToSplit : List of Splits
                foreach (KeyValuePair<AlgoItemData, List<AlgoItemData>> subItems in bluSpecificItems)
                {
                    // A line whose split list is missing or empty keeps its place in the grid
                    // unchanged.
                    if (subItems.Value == null || subItems.Value.Count == 0)
                        continue;

                    // Each split is inserted at the original's index, so later inserts push
                    // earlier ones down and the splits end up in reverse order. For an original at
                    // index 2 with splits [NSE, BSE, ANY], the grid ends up as ANY at 2, BSE at 3
                    // and NSE at 4. Each original line is expected to be in the grid collection.
                    var thisSubIdx = overAllBlu.IndexOf(subItems.Key);

                    //This is the BluItem that we have split
                    overAllBlu.Remove(subItems.Key);

                    //Insert the Splits
                    foreach (AlgoItemData splitBlu in subItems.Value)
                        overAllBlu.Insert(thisSubIdx, splitBlu);
                }

                //If there is more than 1, then only the multi-line grid will be visible
                if (overAllBlu.Count > 1)
                    AlgoPluginStore.algoOrdEntryVm.SetSingleOrMultiMode(false);
                else
                {
                    // A single line stays in single mode, so the panel and the place follow it
                    // rather than the original it replaced.
                    AlgoPluginStore.algoOrdEntryVm.algoInfo = overAllBlu[0];
                    AlgoPluginStore.algoOrdEntryVm.curBluInfo = overAllBlu[0].curBluInfo;
                }

                // Selects the top row of the grid before the dialog closes.
                AlgoPluginStore.algoOrdEntryVm.selectedMLineItem = overAllBlu[0];
                targetWin.Close();
            }
        }

        /// <summary>
        /// Uses percentage mode when several lines are loaded or either percentage box holds text,
        /// and quantity mode otherwise. Returns false after showing a message box. overAllBlu is
        /// set only on success and is the grid's own collection, not a copy.
        /// </summary>
        bool CheckInput(out Dictionary<AlgoItemData, List<AlgoItemData>> bluSpecificItems, out ObservableCollection<AlgoItemData> overAllBlu)
        {
            bluSpecificItems = new Dictionary<AlgoItemData, List<AlgoItemData>>();
            overAllBlu = null;

            #region Inputs Check
            double dAmountPerInNSE = GeneralConvertor.GetDoubleValue(percNSEQtyIn);
            double dAmountPerInBSE = GeneralConvertor.GetDoubleValue(percBSEQtyIn);

            long lAmountOrdNSE = GeneralConvertor.GetLongValue(OrdNSEQty);
            long lAmountOrdBSE = GeneralConvertor.GetLongValue(OrdBSEQty);

            // True when either percentage string is non-empty, even if it holds only whitespace.
            bool bHasInputs = string.IsNullOrEmpty(percNSEQtyIn) && string.IsNullOrEmpty(percBSEQtyIn) ? false : true;

            if (bMultiLines || bHasInputs)
            {
                // Each percentage must lie between 0 and 100, inclusive of both ends.
                if (dAmountPerInNSE > 100 || dAmountPerInNSE < 0 || dAmountPerInBSE > 100 || dAmountPerInBSE < 0)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Qty(in %) must be in Range of 1-100", ApiConstants.IconType.Error);
                    return false;
                }

                double totPer = dAmountPerInNSE + dAmountPerInBSE;
                // The two percentages must sum to more than 0 and at most 100. For example, 60 +
                // 50 = 110 is rejected, while 60 + 30 = 90 is accepted and leaves 10% for ANY when
                // it is included.
                if (totPer > 100 || totPer <= 0)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "NSE + BSE Qty(in %) must be in Range of 1-100", ApiConstants.IconType.Error);
                    return false;
                }
            }
            else
            {
                // In quantity mode at least one quantity must be positive, and each quantity and
                // their sum must fit in the first line's MaxQtyToPlace. With a maximum of 500, NSE
                // 300 plus BSE 250 is rejected.
                if (lAmountOrdNSE <= 0 && lAmountOrdBSE <= 0)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Enter NSE/BSE Qty", ApiConstants.IconType.Error);
                    return false;
                }

                if (lAmountOrdNSE > itemsToSplit[0].curBluInfo.MaxQtyToPlace)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", string.Format("NSE Qty can not be greater than {0}", itemsToSplit[0].curBluInfo.MaxQtyToPlace), ApiConstants.IconType.Error);
                    return false;
                }

                if (lAmountOrdBSE > itemsToSplit[0].curBluInfo.MaxQtyToPlace)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", string.Format("BSE Qty can not be greater than {0}", itemsToSplit[0].curBluInfo.MaxQtyToPlace), ApiConstants.IconType.Error);
                    return false;
                }

                if (lAmountOrdNSE + lAmountOrdBSE > itemsToSplit[0].curBluInfo.MaxQtyToPlace)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", string.Format("NSE + BSE Qty can not be greater than {0}", itemsToSplit[0].curBluInfo.MaxQtyToPlace), ApiConstants.IconType.Error);
                    return false;
                }
            }
            #endregion

            //Now Iterate through each Bluitem..
            if (bMultiLines || bHasInputs)
            {
                //Loop through all the Blues that will be Split
                foreach (AlgoItemData orgBlu in itemsToSplit)
                {
                    List<AlgoItemData> curBluSplits = new List<AlgoItemData>();

                    // The split base is TotQty when the total-quantity setting is on and UnAlocQty
                    // otherwise. A line with a base of zero gets no dictionary entry and stays in
                    // the grid unchanged.
                    long qtyToPlace = bPercOnTotQty ? orgBlu.curBluInfo.TotQty : orgBlu.curBluInfo.UnAlocQty;      //-> This is on which we should calculate the Splits

                    if (qtyToPlace != 0)
                    {
                        long splitsAdded = 0;   //Total quantity of the Split!! This should not cross the actual unplaced qty!! Else Error!

                        //NSE Split
                        if (dAmountPerInNSE > 0)
                        {
                            // The NSE share is capped at the original's whole UnAlocQty.
                            AlgoItemData nseItm = GetAlgoItemDataCopy(orgBlu, dAmountPerInNSE, qtyToPlace, "NSE", orgBlu.curBluInfo.UnAlocQty);
                            if (nseItm == null)
                                continue;               //Issue with Algo Limits of Scrip - Reachecd!

                            curBluSplits.Add(nseItm);
                            // A split's MaxQtyToPlace equals its own quantity, so this keeps a
                            // running total of the quantity already allocated.
                            splitsAdded += nseItm.curBluInfo.MaxQtyToPlace;
                        }

                        //BSE Split
                        if (dAmountPerInBSE > 0 && splitsAdded < orgBlu.curBluInfo.MaxQtyToPlace)
                        {
                            // BSE is capped at what remains of UnAlocQty after NSE, so the two
                            // splits together never exceed it.
                            AlgoItemData bseItm = GetAlgoItemDataCopy(orgBlu, dAmountPerInBSE, qtyToPlace, "BSE", (orgBlu.curBluInfo.UnAlocQty - splitsAdded));
                            if (bseItm == null)
                                continue;               //Issue with Algo Limits of Scrip - Reachecd!

                            curBluSplits.Add(bseItm);
                            splitsAdded += bseItm.curBluInfo.MaxQtyToPlace;
                        }

                        //ANY Split
                        if (bChkIncludeAny && splitsAdded < orgBlu.curBluInfo.MaxQtyToPlace)
                        {
                            // ANY takes the remainder of MaxQtyToPlace through the quantity
                            // overload, without percentage or lot rounding. If NSE got 600 and BSE
                            // got 300 out of 1000, ANY gets 100.
                            AlgoItemData anyItm = GetAlgoItemDataCopy(orgBlu, orgBlu.curBluInfo.MaxQtyToPlace - splitsAdded, "ANY");
                            if (anyItm == null)
                                continue;               //Issue with Algo Limits of Scrip - Reachecd!

                            curBluSplits.Add(anyItm);
                        }
                        // The entry is added even when no split was made, and OnClickSplit skips
                        // such entries.
                        bluSpecificItems.Add(orgBlu, curBluSplits);
                    }
                }
            }
            else
            {
                //Loop through all the Blues and create the splits
                foreach (AlgoItemData orgBlu in itemsToSplit)
                {
                    List<AlgoItemData> curBluSplits = new List<AlgoItemData>();

                    //NSE Split
                    if (lAmountOrdNSE > 0)
                    {
                        // The same absolute quantities apply to every loaded line and are not
                        // rounded to lot size. This branch runs only with a single line, because
                        // multi-line mode always takes the percentage branch.
                        AlgoItemData nseItm = GetAlgoItemDataCopy(orgBlu, lAmountOrdNSE, "NSE");
                        if (nseItm == null)
                            continue;               //Issue with Algo Limits of Scrip - Reachecd!

                        curBluSplits.Add(nseItm);
                    }

                    //BSE Split
                    if (lAmountOrdBSE > 0)
                    {
                        AlgoItemData bseItm = GetAlgoItemDataCopy(orgBlu, lAmountOrdBSE, "BSE");
                        if (bseItm == null)
                            continue;               //Issue with Algo Limits of Scrip - Reachecd!
                        curBluSplits.Add(bseItm);
                    }

                    //ANY Split
                    long lAnyQty = orgBlu.curBluInfo.MaxQtyToPlace - (lAmountOrdNSE + lAmountOrdBSE);
                    // ANY is added only when a positive remainder exists and at least one of NSE
                    // or BSE was entered. With a maximum of 500 and an NSE of 200 alone, ANY gets
                    // 300.
                    if (bChkIncludeAny && lAnyQty > 0 && lAnyQty < orgBlu.curBluInfo.MaxQtyToPlace)
                    {
                        AlgoItemData anyItm = GetAlgoItemDataCopy(orgBlu, lAnyQty, "ANY");
                        if (anyItm == null)
                            continue;               //Issue with Algo Limits of Scrip - Reachecd!
                        curBluSplits.Add(anyItm);
                    }

                    bluSpecificItems.Add(orgBlu, curBluSplits);
                }
            }

            // Handing back the live grid collection lets OnClickSplit replace lines directly in
            // the order entry grid.
            overAllBlu = AlgoPluginStore.algoOrdEntryVm.multiLineItems;
            return true;
        }

        /// <summary>
        /// Builds one split line: it copies the parent, then sets the execution venue to Exch and
        /// sets the order, unallocated and residual quantities to lQty. curBluInfo is replaced with
        /// a new object holding only the parent's fields listed here, with TotQty and UnPlacedQty
        /// kept from the parent but MaxQtyToPlace and UnAlocQty set to lQty. bSplitDone marks the
        /// line as a split result.
        /// </summary>
        AlgoItemData GetAlgoItemDataCopy(AlgoItemData ParentItem, long lQty, string Exch)
        {
            AlgoItemData itm = new AlgoItemData();
            itm.Copy(ParentItem, true, true, true, true, 0, true);
            itm.BLU_Id = ParentItem.BLU_Id;
            itm.TrdSymOrUKey = ParentItem.TrdSymOrUKey;
            itm.bSplitDone = true;
            // Copy leaves an external algo's fields out, and FillExtExecutionParam needs them;
            // the splits share the parent's, as they are edited in the panel.
            itm.extAlgoInfo = ParentItem.extAlgoInfo;

            itm.LinePrice = ParentItem.LinePrice;
            itm.selectedExeVenue = Exch;
            itm.selectedOrdType = ParentItem.selectedOrdType;
            itm.selectedUser = ParentItem.selectedUser;
            itm.selectedMktExch = ParentItem.selectedMktExch;
            itm.ShowExeVenue = ParentItem.ShowExeVenue;
            itm.defSetMaxOrdValue = ParentItem.defSetMaxOrdValue;

            itm.OrdQty = lQty.ToString();
            itm.SoftPrice = ParentItem.SoftPrice;
            itm.UnAlocQty = lQty.ToString();
            itm.ResidualQty = lQty.ToString();

            //Copying to itm.curBluInfo only the few properties required for Basket Place..
            //with the parent's basket params (args), which creating a split basket reuses.
            itm.curBluInfo = new AlgoBasketOrderInfo();
            itm.curBluInfo.args = ParentItem.curBluInfo.args;
            itm.curBluInfo.AlgoVariant = ParentItem.curBluInfo.AlgoVariant;
            itm.curBluInfo.BasketLogic = ParentItem.curBluInfo.BasketLogic;
            itm.curBluInfo.OrdSrc = ParentItem.curBluInfo.OrdSrc;
            itm.curBluInfo.SubLineId = ParentItem.curBluInfo.SubLineId;

            itm.curBluInfo.LineId = ParentItem.curBluInfo.LineId;
            itm.curBluInfo.BasketId = ParentItem.curBluInfo.BasketId;
            itm.curBluInfo.TargetSubId = ParentItem.curBluInfo.TargetSubId;
            itm.curBluInfo.OwnerId = ParentItem.curBluInfo.OwnerId;
            itm.curBluInfo.SrcUserId = ParentItem.curBluInfo.SrcUserId;
            itm.curBluInfo.UserId = ParentItem.curBluInfo.UserId;
            itm.curBluInfo.AcctId = ParentItem.curBluInfo.AcctId;
            itm.curBluInfo.PriceToFill = ParentItem.curBluInfo.PriceToFill;

            itm.curBluInfo.algoWinMode = ParentItem.curBluInfo.algoWinMode;
            itm.curBluInfo.TotQty = ParentItem.curBluInfo.TotQty;
            // With TotQty it gives the parent's placed quantity, which the pause check reads.
            itm.curBluInfo.UnPlacedQty = ParentItem.curBluInfo.UnPlacedQty;
            // CheckInput adds up this value to track how much of the parent is already allocated.
            itm.curBluInfo.MaxQtyToPlace = lQty;
            itm.curBluInfo.UnAlocQty = lQty;
            itm.curBluInfo.CustFirm = ParentItem.curBluInfo.CustFirm;
            itm.curBluInfo.TransType = ParentItem.curBluInfo.TransType;
            itm.curBluInfo.Product = ParentItem.curBluInfo.Product;
            itm.curBluInfo.OrdDur = ParentItem.curBluInfo.OrdDur;

            itm.curBluInfo.PriceType = ParentItem.curBluInfo.PriceType;
            itm.curBluInfo.Exchange = ParentItem.curBluInfo.Exchange;
            itm.curBluInfo.scripInfo = ParentItem.curBluInfo.scripInfo;
            itm.curBluInfo.SoftPrice = ParentItem.curBluInfo.SoftPrice;

            itm.curBluInfo.bluType = ParentItem.curBluInfo.bluType;

            return itm;
        }

        /// <summary>
        /// Exactly 100% takes the base unchanged, with no rounding. Otherwise the share is rounded
        /// up to a whole number and then to lot size by AlgoDataHelper. For example, 25% of 1001 is
        /// 250.25, which rounds up to 251 before lot rounding.
        /// </summary>
        AlgoItemData GetAlgoItemDataCopy(AlgoItemData ParentItem, double dPerc, long lQtyToRef, string Exch, long lUnAloc)
        {
            long ordQty = 0;
            if (dPerc == 100)
            {
                ordQty = lQtyToRef;
            }
            else
            {
                ordQty = (long)Math.Ceiling(lQtyToRef * (dPerc / 100));                                 //The splitted potion of the QTy in Whole Numbers. Rounding off the decimal value of ordQty
                AlgoDataHelper.RoundOffToLotSize(ref ordQty, ParentItem.curBluInfo.scripInfo);      //Make it multiples of Lot Size 
            }

            // The cap keeps a split within the available quantity. If the base is TotQty 1000 but
            // only 400 is unallocated, a 60% share of 600 is cut to 400.
            if (ordQty > lUnAloc)
                ordQty = lUnAloc;

            return GetAlgoItemDataCopy(ParentItem, ordQty, Exch);
        }
    }
}
