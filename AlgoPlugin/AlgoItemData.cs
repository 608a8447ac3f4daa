/*
 * Holds one algorithmic order line's settings as strings, a few nullable direction flags and two
 * times. Each value sits behind a property that stores it and raises a change notification through
 * the inherited RaisePropertyChanged, but only when the value actually differs. Reset clears the
 * per-algorithm parameters and, when asked, also the line's own identity and market settings,
 * restoring the same defaults the field initialisers give. Copy then pulls parameters from another
 * line, with flags that leave chosen groups untouched. SetExeType and GetExeType translate the
 * execution type between the strings "Aggressive", "Passive" and "Normal" and the numbers 0, 1 and
 * 2.
 */
using System;
using System.Collections.Generic;

namespace AlgoPlugin 
{
    /// <summary>
    /// Every bound value lives behind a setter that compares before assigning, so assigning the
    /// same value twice, as Reset and Copy often do, produces no extra notification. Values are
    /// kept as the text entered; nothing in this class parses or range-checks them.
    /// </summary>
    public class AlgoItemData : AlgoObservableObject
    {
        /// <summary>
        /// Public field without notification, so bindings do not see changes to it; neither Reset
        /// nor Copy touches it, so it keeps whatever a caller last stored.
        /// </summary>
        public double refPrice;
        #region START: FIELDS

        /// <summary>
        /// Two levels of clearing. With bResetParent false only the algorithm parameters are
        /// blanked, leaving quantity, prices, venue, user and identity in place. With true the line
        /// also returns to its starting identity and market settings. TrdSymOrUKey,
        /// selectedExeVenue, selectedOrdType, StartTime, EndTime, extAlgoInfo, refPrice, bSplitDone
        /// and bIsFixAlgo are never changed by either level.
        /// </summary>
        internal void Reset(bool bResetParent = false)
        {
            // Parent-level block: the quantity becomes the text "0" rather than empty, while the
            // price and remaining-quantity fields become empty strings.
            if (bResetParent == true)
            {
                OrdQty = "0";

                SoftPrice = string.Empty;
                UnAlocQty = string.Empty;
                ResidualQty = string.Empty;
                LinePrice = string.Empty;
                AlgoPrice = string.Empty;

                // Dropping curBluInfo matters for Copy, which copies venue and user only when both
                // lines have one, so a fully reset line receives neither until it is given a new
                // one.
                curBluInfo = null;
                // SetExeType(2) falls through to the "Normal" branch, matching the initial value
                // of _selectedExeType.
                SetExeType(2);
                // Reads the current login through AlgoPluginStore.uftactions, so a parent reset
                // needs that object to be set; if it is null this line throws before the remaining
                // fields are cleared.
                selectedUser = AlgoPluginStore.uftactions.GetLoggedInUser();
                // Same values as the field initialisers of _selectedMktExch and _selectedMktType,
                // so a new line and a parent-reset line agree.
                selectedMktExch = "NSE";
                selectedMktType = AlgoConstant.STR_MKT_NORMAL;

                // Hiding the venue choice is part of the parent reset only; selectedExeVenue
                // itself keeps its value.
                ShowExeVenue = false;

                // BLU_Id and AlgoName are blanked together with ValidationErr, so a parent-reset
                // line shows no algorithm and no message.
                BLU_Id = string.Empty;
                AlgoName = string.Empty;
                ValidationErr = string.Empty;
            }

            // From here on the code runs at both levels. Every parameter becomes an empty string,
            // not null, so a line whose fields were never set still raises notifications here,
            // because an ordinal comparison treats null and empty as different.
            MaxOrdQty = string.Empty;
            PauseOrdQty = string.Empty;
            LiquidQty = string.Empty;
            OffsetQty = string.Empty;
            SliceQty = string.Empty;

            BlockOrdQty = string.Empty;
            MaxBlockOrdQty = string.Empty;

            MaxOrdValue = string.Empty;
            // Plain field, so resetting it sends no notification; Copy never carries it over.
            defSetMaxOrdValue = 0;
            BasePrice = string.Empty;
            ExposrPrice = string.Empty;

            GetItDonePrice = string.Empty;
            GetItDonePrice2 = string.Empty;
            PriceSpread = string.Empty;
            TriggerPrice = string.Empty;
            DiscQtyPerc = string.Empty;
            PovPerc = string.Empty;
            MaxPovPerc = string.Empty;
            GetItDonePricePartcPerc = string.Empty;
            ThresholdPerc = string.Empty;

            FrmPrice1 = string.Empty;
            ToPrice1 = string.Empty;
            Perc1 = string.Empty;

            FrmPrice2 = string.Empty;
            ToPrice2 = string.Empty;
            Perc2 = string.Empty;

            FrmPrice3 = string.Empty;
            ToPrice3 = string.Empty;
            Perc3 = string.Empty;

            Distribution = string.Empty;
            ArrivalPerc = string.Empty;
            // ArrivalPerc, MaxPovPerc1, MaxPovPrice, PausePrice and MinPovPerc are blanked at
            // every reset level, unlike the parent-only price fields.
            MaxPovPerc1 = string.Empty;
            MaxPovPrice = string.Empty;
            PausePrice = string.Empty;
            MinPovPerc = string.Empty;

            InitPov = string.Empty;
            MinPov = string.Empty;
            MaxPov = string.Empty;

            // Direction flags get fixed values rather than null: the first of each pair becomes
            // true and the second false, and IndexUpDown becomes false.
            PriceUpDown = true;
            PriceUpDown2 = false;

            ModifyPartcPerc = string.Empty;
            ModifyPartcPerc2 = string.Empty;
            PriceChangePerc = string.Empty;
            PriceChangePerc2 = string.Empty;
            ModifyUpDown = true;
            ModifyUpDown2 = false;

            IndexName = string.Empty;
            IndexPrice = string.Empty;
            IndexUpDown = false;

            // The p/s arrival, volume, block, increment and protection fields, along with
            // timeValue and the Vwap pair, are cleared here. Copy never copies them, so after Copy
            // they keep this line's own values.
            pArrivalPrice = string.Empty;
            sArrivalPrice = string.Empty;
            pVolume = string.Empty;
            sVolume = string.Empty;
            pBlockVolume = string.Empty;
            sBlockVolume = string.Empty;
            pIncVolume = string.Empty;
            sIncVolume = string.Empty;
            pProtPrice = string.Empty;
            sProtPrice = string.Empty;
            pArrivalProtPrice = string.Empty;
            sArrivalProtPrice = string.Empty;

            timeValue = string.Empty;

            VwapPerc = string.Empty;
            VwaptimeValue = string.Empty;
        }

        /// <summary>
        /// Copies settings from copyItem onto this line field by field through the notifying
        /// setters. Flags choose what is skipped: bCopyVar copies the execution type; bSkipPov,
        /// bSkipSliceQty and bSkipPausePrice leave those fields alone; bAllSameScrips allows
        /// SoftPrice; a positive lPauseOffSet keeps this line's PauseOrdQty. Example: Copy(src,
        /// false, true, false, false, 5, false) keeps execution type, PovPerc, MaxPovPerc,
        /// SoftPrice and PauseOrdQty, and copies SliceQty and PausePrice.
        /// </summary>
        internal void Copy(AlgoItemData copyItem, bool bCopyVar, bool bSkipPov, bool bAllSameScrips, bool bSkipSliceQty, long lPauseOffSet, bool bSkipPausePrice)
        {
            // A null source is a silent no-op; nothing on this line changes.
            if (copyItem == null)
                return;

            // With false the line keeps its own execution type even when the source's differs.
            if (bCopyVar == true)
            {
                selectedExeType = copyItem.selectedExeType;
            }

            if (bSkipPov == false)
            {
                PovPerc = copyItem.PovPerc;
                MaxPovPerc = copyItem.MaxPovPerc;
            }


            // Venue and user come across only when both lines carry basket info; if either
            // curBluInfo is null, both steps are skipped.
            if (curBluInfo != null && copyItem.curBluInfo != null)
            {
                // Venue is copied only when both exchanges are the literal "ANY" and this line's
                // own bSplitDone is false; once bSplitDone is true, the venue already set is kept.
                if (curBluInfo.Exchange == "ANY" && copyItem.curBluInfo.Exchange == "ANY" && bSplitDone == false)
                    selectedExeVenue = copyItem.selectedExeVenue;


                // User is copied only when this line's algoWinMode is SELF; the source's mode is
                // not checked.
                if (curBluInfo.algoWinMode == NorenPlugin.ApiConstants.AlgoEntryMode.SELF)
                    selectedUser = copyItem.selectedUser;
            }

            // SoftPrice is shared only when the caller says all lines are on the same scrip;
            // otherwise this line keeps its own.
            if (bAllSameScrips)
                SoftPrice = copyItem.SoftPrice;

            // Market type is copied unconditionally, but the exchange it goes with is not, so the
            // two can end up from different lines.
            selectedMktType = copyItem.selectedMktType;

            MaxOrdQty = copyItem.MaxOrdQty;
            // Only the sign of lPauseOffSet matters here: 0 or a negative value copies
            // PauseOrdQty, and any positive value, such as 10, keeps this line's own.
            if(lPauseOffSet<=0)
                PauseOrdQty = copyItem.PauseOrdQty;
            LiquidQty = copyItem.LiquidQty;
            OffsetQty = copyItem.OffsetQty;
            if (bSkipSliceQty == false)
                SliceQty = copyItem.SliceQty;
            BlockOrdQty = copyItem.BlockOrdQty;
            MaxBlockOrdQty = copyItem.MaxBlockOrdQty;

            // OrdQty, BLU_Id, AlgoName, TrdSymOrUKey, selectedMktExch, selectedOrdType and
            // defSetMaxOrdValue are never copied, so each line keeps its own quantity and
            // identity.
            MaxOrdValue = copyItem.MaxOrdValue;
            BasePrice = copyItem.BasePrice;
            ExposrPrice = copyItem.ExposrPrice;

            GetItDonePrice = copyItem.GetItDonePrice;
            GetItDonePrice2 = copyItem.GetItDonePrice2;
            PriceSpread = copyItem.PriceSpread;
            TriggerPrice = copyItem.TriggerPrice;
            DiscQtyPerc = copyItem.DiscQtyPerc;
            GetItDonePricePartcPerc = copyItem.GetItDonePricePartcPerc;
            ThresholdPerc = copyItem.ThresholdPerc;

            Distribution = copyItem.Distribution;

            // Start and end times travel with Copy, even though Reset leaves them alone.
            StartTime = copyItem.StartTime;
            EndTime = copyItem.EndTime;
            // ArrivalPerc, MinPovPerc, MaxPovPerc1 and MaxPovPrice are copied regardless of
            // bSkipPov, which guards only PovPerc and MaxPovPerc.
            ArrivalPerc = copyItem.ArrivalPerc;
            MinPovPerc = copyItem.MinPovPerc;
            MaxPovPerc1 = copyItem.MaxPovPerc1;
            MaxPovPrice = copyItem.MaxPovPrice;
            // With bSkipPausePrice true the line keeps its own PausePrice; the rest of this group
            // is copied regardless.
            if(bSkipPausePrice==false)
                PausePrice = copyItem.PausePrice;

            // Three price bands, each a from price, a to price and a percentage, copied as
            // complete triplets with no check of order or overlap.
            FrmPrice1 = copyItem.FrmPrice1;
            ToPrice1 = copyItem.ToPrice1;
            Perc1 = copyItem.Perc1;

            FrmPrice2 = copyItem.FrmPrice2;
            ToPrice2 = copyItem.ToPrice2;
            Perc2 = copyItem.Perc2;

            FrmPrice3 = copyItem.FrmPrice3;
            ToPrice3 = copyItem.ToPrice3;
            Perc3 = copyItem.Perc3;

            InitPov = copyItem.InitPov;
            MinPov = copyItem.MinPov;
            MaxPov = copyItem.MaxPov;

            // The nullable flags are copied as they are, including null, which Reset itself never
            // assigns.
            PriceUpDown = copyItem.PriceUpDown;
            PriceUpDown2 = copyItem.PriceUpDown2;

            ModifyPartcPerc = copyItem.ModifyPartcPerc;
            ModifyPartcPerc2 = copyItem.ModifyPartcPerc2;
            PriceChangePerc = copyItem.PriceChangePerc;
            PriceChangePerc2 = copyItem.PriceChangePerc2;
            ModifyUpDown = copyItem.ModifyUpDown;
            ModifyUpDown2 = copyItem.ModifyUpDown2;

            // The index condition fields are the last step. ValidationErr is neither copied nor
            // cleared, so a message from before the copy remains.
            IndexName = copyItem.IndexName;
            IndexPrice = copyItem.IndexPrice;
            IndexUpDown = copyItem.IndexUpDown;
        }

        /// <summary>
        /// Any value other than 0 or 1, including negatives, maps to "Normal"; for example,
        /// SetExeType(7) gives "Normal", and GetExeType then returns 2.
        /// </summary>
        internal void SetExeType(int iAlgoVariant)
        {
            if (iAlgoVariant == 0)
                selectedExeType = AlgoConstant.STR_AGGRESSIVE;
            else if (iAlgoVariant == 1)
                selectedExeType = AlgoConstant.STR_PASSIVE;
            else
                selectedExeType = AlgoConstant.STR_NORMAL;
        }

        /// <summary>
        /// Stores the string as given with no check, so a value outside the three known names is
        /// kept and shown as is.
        /// </summary>
        internal void SetExeType(string strAlgoVariant)
        {
            selectedExeType = strAlgoVariant;
        }

        /// <summary>
        /// Inverse of the numeric SetExeType, with every unknown string and null mapping to 2. A
        /// line given "Custom" through the string overload reports 2, and passing that back to
        /// SetExeType(int) turns it into "Normal". The comparison is exact and case-sensitive.
        /// </summary>
        internal int GetExeType()
        {
            if (selectedExeType == AlgoConstant.STR_AGGRESSIVE)
                 return 0;
            else if (selectedExeType == AlgoConstant.STR_PASSIVE)
                return 1;
            else
                return 2;
        }

        /// <summary>
        /// These three start as empty strings, while most other backing strings start null until
        /// Reset or a setter assigns them.
        /// </summary>
        private string _AlgoName = string.Empty;
        private string _ValidationErr = string.Empty;

        private string _BLU_Id = string.Empty;
        private string _TrdSymOrUKey;
        private string _OrdQty;
        private string _SoftPrice;
        private string _UnAlocQty;
        private string _ResidualQty;
        private string _LinePrice;
        private string _selectedExeVenue;
        private string _selectedOrdType;
        /// <summary>
        /// The initial values match what Reset(true) assigns for execution type, exchange and
        /// market type.
        /// </summary>
        private string _selectedExeType = AlgoConstant.STR_NORMAL;
        private string _selectedUser;
        private string _selectedMktExch = "NSE";
        private string _selectedMktType = AlgoConstant.STR_MKT_NORMAL;
        private bool _ShowExeVenue = false;
        /// <summary>
        /// Basket-order details; Copy reads its Exchange and algoWinMode, so both lines need one
        /// set for venue and user to be copied.
        /// </summary>
        private NorenPlugin.AlgoBasketOrderInfo _curBluInfo = null;

        private string _MaxOrdQty;
        private string _PauseOrdQty;
        private string _LiquidQty;
        private string _OffsetQty;
        private string _SliceQty;
        private string _BlockOrdQty;
        private string _MaxBlockOrdQty;
        private string _MaxOrdValue;
        /// <summary>
        /// Public numeric field without notification, separate from the MaxOrdValue string; Reset
        /// sets it to 0, and Copy leaves it alone.
        /// </summary>
        public long defSetMaxOrdValue = 0;

        private string _BasePrice;
        private string _ExposrPrice;
        private string _AlgoPrice;
        private string _GetItDonePrice;
        private string _GetItDonePrice2;
        private string _PriceSpread;

        private string _TriggerPrice;

        private string _DiscQtyPerc;

        private string _PovPerc;
        private string _MaxPovPerc;

        private string _GetItDonePricePartcPerc;
        private string _ThresholdPerc;

        private string _FrmPrice1;
        private string _ToPrice1;
        private string _Perc1;

        private string _FrmPrice2;
        private string _ToPrice2;
        private string _Perc2;

        private string _FrmPrice3;
        private string _ToPrice3;
        private string _Perc3;

        private string _Distribution;
        private string _ArrivalPerc;
        private string _MaxPovPerc1;
        private string _MaxPovPrice;
        private string _PausePrice;
        private string _MinPovPerc;

        private string _InitPov;
        private string _MaxPov;
        private string _MinPov;

        /// <summary>
        /// Nullable flags: null is a value in its own right, so a change between null and false
        /// counts as a change and notifies.
        /// </summary>
        private bool? _PriceUpDown;
        private bool? _PriceUpDown2;

        private string _ModifyPartcPerc;
        private string _ModifyPartcPerc2;
        private string _PriceChangePerc;
        private string _PriceChangePerc2;
        private bool? _ModifyUpDown;
        private bool? _ModifyUpDown2;

        private string _IndexName;
        private string _IndexPrice;
        private bool? _IndexUpDown;
        /// <summary>
        /// Both start at default(DateTime), and Reset does not change them.
        /// </summary>
        private DateTime _StartTime;
        private DateTime _EndTime;

        private string _pArrivalPrice;
        private string _sArrivalPrice;
        private string _pVolume;
        private string _sVolume;
        private string _pBlockVolume;
        private string _sBlockVolume;
        private string _pIncVolume;
        private string _sIncVolume;
        private string _pProtPrice;
        private string _sProtPrice;
        private string _pArrivalProtPrice;
        private string _sArrivalProtPrice;
        private string _timeValue;

        private string _VwaptimeValue;
        private string _VwapPerc;
        #endregion


        #region START: PROPERTIES
        /// <summary>
        /// Setter pattern shared by every string property: an ordinal, case-sensitive comparison
        /// returns early when the value is unchanged, so no notification fires. Null equals null,
        /// but null and empty differ, so the first blanking by Reset does notify.
        /// </summary>
        public string AlgoName 
        {
            get { return _AlgoName; }
            set 
            { 
                if (string.Equals(_AlgoName, value, StringComparison.Ordinal))
                    return;

                _AlgoName = value;
                RaisePropertyChanged(nameof(AlgoName)); 
            }
        }
        /// <summary>
        /// Cleared only by Reset(true); the parameter-only reset and Copy leave any message in
        /// place.
        /// </summary>
        public string ValidationErr 
        {
            get { return _ValidationErr; }
            set 
            { 
                if (string.Equals(_ValidationErr, value, StringComparison.Ordinal))
                    return;

                _ValidationErr = value;
                RaisePropertyChanged(nameof(ValidationErr)); 
            }
        }

        /// <summary>
        /// Public list with no notification; neither Reset nor Copy touches it, so a copied line
        /// neither shares nor receives it.
        /// </summary>
        public List<AlgoPlugin.Store.AlgoExtParams> extAlgoInfo;

        /// <summary>
        /// Cleared on parent reset and never copied, so each line keeps its own id across Copy.
        /// </summary>
        public string BLU_Id 
        {
            get { return _BLU_Id; }
            set 
            { 
                if (string.Equals(_BLU_Id, value, StringComparison.Ordinal))
                    return;

                _BLU_Id = value;
                RaisePropertyChanged(nameof(BLU_Id)); 
            }
        }

        /// <summary>
        /// Neither Reset nor Copy changes it, so a reset line keeps its instrument key.
        /// </summary>
        public string TrdSymOrUKey 
        {
            get { return _TrdSymOrUKey; }
            set 
            { 
                if (string.Equals(_TrdSymOrUKey, value, StringComparison.Ordinal))
                    return;

                _TrdSymOrUKey = value;
                RaisePropertyChanged(nameof(TrdSymOrUKey)); 
            }
        }

        /// <summary>
        /// Reset(true) sets the text "0" rather than empty; Copy leaves it unchanged.
        /// </summary>
        public string OrdQty 
        {
            get { return _OrdQty; }
            set 
            { 
                if (string.Equals(_OrdQty, value, StringComparison.Ordinal))
                    return;

                _OrdQty = value;
                RaisePropertyChanged(nameof(OrdQty)); 
            }
        }

        /// <summary>
        /// Copied only when Copy is told all lines share the same scrip; blanked only on parent
        /// reset.
        /// </summary>
        public string SoftPrice 
        {
            get { return _SoftPrice; }
            set 
            { 
                if (string.Equals(_SoftPrice, value, StringComparison.Ordinal))
                    return;

                _SoftPrice = value;
                RaisePropertyChanged(nameof(SoftPrice)); 
            }
        }

        /// <summary>
        /// UnAlocQty, ResidualQty and LinePrice are blanked only on parent reset and are never
        /// copied.
        /// </summary>
        public string UnAlocQty 
        {
            get { return _UnAlocQty; }
            set 
            { 
                if (string.Equals(_UnAlocQty, value, StringComparison.Ordinal))
                    return;

                _UnAlocQty = value;
                RaisePropertyChanged(nameof(UnAlocQty)); 
            }
        }

        public string ResidualQty 
        {
            get { return _ResidualQty; }
            set 
            { 
                if (string.Equals(_ResidualQty, value, StringComparison.Ordinal))
                    return;

                _ResidualQty = value;
                RaisePropertyChanged(nameof(ResidualQty)); 
            }
        }

        public string LinePrice 
        {
            get { return _LinePrice; }
            set 
            { 
                if (string.Equals(_LinePrice, value, StringComparison.Ordinal))
                    return;

                _LinePrice = value;
                RaisePropertyChanged(nameof(LinePrice)); 
            }
        }

        /// <summary>
        /// Not touched by Reset; Copy sets it only under the "ANY" exchange rule, with this line's
        /// bSplitDone false.
        /// </summary>
        public string selectedExeVenue 
        {
            get { return _selectedExeVenue; }
            set 
            { 
                if (string.Equals(_selectedExeVenue, value, StringComparison.Ordinal))
                    return;

                _selectedExeVenue = value;
                RaisePropertyChanged(nameof(selectedExeVenue)); 
            }
        }

        /// <summary>
        /// Neither Reset nor Copy touches the order type.
        /// </summary>
        public string selectedOrdType 
        {
            get { return _selectedOrdType; }
            set 
            { 
                if (string.Equals(_selectedOrdType, value, StringComparison.Ordinal))
                    return;

                _selectedOrdType = value;
                RaisePropertyChanged(nameof(selectedOrdType)); 
            }
        }

        /// <summary>
        /// Holds "Aggressive", "Passive" or "Normal" when set through SetExeType(int), but any
        /// string when set directly or through the string overload.
        /// </summary>
        public string selectedExeType 
        {
            get { return _selectedExeType; }
            set { 
                if (string.Equals(_selectedExeType, value, StringComparison.Ordinal))
                    return;

                _selectedExeType = value;
                RaisePropertyChanged(nameof(selectedExeType)); 
            }
        }

        /// <summary>
        /// Filled from the logged-in user on parent reset, and copied only when this line's basket
        /// mode is SELF.
        /// </summary>
        public string selectedUser 
        {
            get { return _selectedUser; }
            set 
            { 
                if (string.Equals(_selectedUser, value, StringComparison.Ordinal))
                    return;

                _selectedUser = value;
                RaisePropertyChanged(nameof(selectedUser)); 
            }
        }

        /// <summary>
        /// Set to "NSE" on parent reset and never copied.
        /// </summary>
        public string selectedMktExch 
        {
            get { return _selectedMktExch; }
            set 
            { 
                if (string.Equals(_selectedMktExch, value, StringComparison.Ordinal))
                    return;

                _selectedMktExch = value;
                RaisePropertyChanged(nameof(selectedMktExch)); 
            }
        }

        public string selectedMktType 
        {
            get { return _selectedMktType; }
            set 
            { 
                if (string.Equals(_selectedMktType, value, StringComparison.Ordinal))
                    return;

                _selectedMktType = value;
                RaisePropertyChanged(nameof(selectedMktType)); 
            }
        }

        /// <summary>
        /// Compared as a plain bool; Reset(true) sets it to false, and nothing else in this class
        /// sets it.
        /// </summary>
        public bool ShowExeVenue 
        {
            get { return _ShowExeVenue; }
            set 
            { 
                if (_ShowExeVenue == value)
                    return;

                _ShowExeVenue = value;
                RaisePropertyChanged(nameof(ShowExeVenue)); 
            }
        }

        /// <summary>
        /// Compared with object.Equals, so assigning a different instance counts as a change unless
        /// its type overrides Equals; assigning null on reset notifies only if one was set.
        /// </summary>
        public NorenPlugin.AlgoBasketOrderInfo curBluInfo 
        {
            get { return _curBluInfo; }
            set 
            { 
                if (object.Equals(_curBluInfo, value))
                    return;

                _curBluInfo = value;
                RaisePropertyChanged(nameof(curBluInfo)); 
            }
        }


        /// <summary>
        /// MaxOrdQty through MaxBlockOrdQty are blanked at both reset levels. Copy copies them
        /// unconditionally, except PauseOrdQty and SliceQty.
        /// </summary>
        public string MaxOrdQty 
        {
            get { return _MaxOrdQty; }
            set 
            { 
                if (string.Equals(_MaxOrdQty, value, StringComparison.Ordinal))
                    return;

                _MaxOrdQty = value;
                RaisePropertyChanged(nameof(MaxOrdQty)); 
            }
        }

        /// <summary>
        /// Copied only when the pause offset passed to Copy is 0 or less.
        /// </summary>
        public string PauseOrdQty 
        {
            get { return _PauseOrdQty; }
            set 
            { 
                if (string.Equals(_PauseOrdQty, value, StringComparison.Ordinal))
                    return;

                _PauseOrdQty = value;
                RaisePropertyChanged(nameof(PauseOrdQty)); 
            }
        }

        public string LiquidQty 
        {
            get { return _LiquidQty; }
            set 
            { 
                if (string.Equals(_LiquidQty, value, StringComparison.Ordinal))
                    return;

                _LiquidQty = value;
                RaisePropertyChanged(nameof(LiquidQty)); 
            }
        }

        public string OffsetQty 
        {
            get { return _OffsetQty; }
            set 
            { 
                if (string.Equals(_OffsetQty, value, StringComparison.Ordinal))
                    return;

                _OffsetQty = value;
                RaisePropertyChanged(nameof(OffsetQty)); 
            }
        }

        /// <summary>
        /// Copied unless bSkipSliceQty is true.
        /// </summary>
        public string SliceQty 
        {
            get { return _SliceQty; }
            set 
            { 
                if (string.Equals(_SliceQty, value, StringComparison.Ordinal))
                    return;

                _SliceQty = value;
                RaisePropertyChanged(nameof(SliceQty)); 
            }
        }

        public string BlockOrdQty 
        {
            get { return _BlockOrdQty; }
            set 
            { 
                if (string.Equals(_BlockOrdQty, value, StringComparison.Ordinal))
                    return;

                _BlockOrdQty = value;
                RaisePropertyChanged(nameof(BlockOrdQty)); 
            }
        }

        public string MaxBlockOrdQty 
        {
            get { return _MaxBlockOrdQty; }
            set 
            { 
                if (string.Equals(_MaxBlockOrdQty, value, StringComparison.Ordinal))
                    return;

                _MaxBlockOrdQty = value;
                RaisePropertyChanged(nameof(MaxBlockOrdQty)); 
            }
        }

        /// <summary>
        /// Text value, separate from the numeric defSetMaxOrdValue field; Copy carries this one but
        /// not the number.
        /// </summary>
        public string MaxOrdValue 
        {
            get { return _MaxOrdValue; }
            set 
            { 
                if (string.Equals(_MaxOrdValue, value, StringComparison.Ordinal))
                    return;

                _MaxOrdValue = value;
                RaisePropertyChanged(nameof(MaxOrdValue)); 
            }
        }

        public string BasePrice 
        {
            get { return _BasePrice; }
            set 
            { 
                if (string.Equals(_BasePrice, value, StringComparison.Ordinal))
                    return;

                _BasePrice = value;
                RaisePropertyChanged(nameof(BasePrice)); 
            }
        }

        public string ExposrPrice 
        {
            get { return _ExposrPrice; }
            set 
            { 
                if (string.Equals(_ExposrPrice, value, StringComparison.Ordinal))
                    return;

                _ExposrPrice = value;
                RaisePropertyChanged(nameof(ExposrPrice)); 
            }
        }

        /// <summary>
        /// Blanked only on parent reset and never copied.
        /// </summary>
        public string AlgoPrice 
        {
            get { return _AlgoPrice; }
            set 
            { 
                if (string.Equals(_AlgoPrice, value, StringComparison.Ordinal))
                    return;

                _AlgoPrice = value;
                RaisePropertyChanged(nameof(AlgoPrice)); 
            }
        }

        public string GetItDonePrice 
        {
            get { return _GetItDonePrice; }
            set 
            { 
                if (string.Equals(_GetItDonePrice, value, StringComparison.Ordinal))
                    return;

                _GetItDonePrice = value;
                RaisePropertyChanged(nameof(GetItDonePrice)); 
            }
        }

        public string GetItDonePrice2 
        {
            get { return _GetItDonePrice2; }
            set 
            { 
                if (string.Equals(_GetItDonePrice2, value, StringComparison.Ordinal))
                    return;

                _GetItDonePrice2 = value;
                RaisePropertyChanged(nameof(GetItDonePrice2)); 
            }
        }

        public string PriceSpread 
        {
            get { return _PriceSpread; }
            set 
            { 
                if (string.Equals(_PriceSpread, value, StringComparison.Ordinal))
                    return;

                _PriceSpread = value;
                RaisePropertyChanged(nameof(PriceSpread)); 
            }
        }

        public string TriggerPrice 
        {
            get { return _TriggerPrice; }
            set 
            { 
                if (string.Equals(_TriggerPrice, value, StringComparison.Ordinal))
                    return;

                _TriggerPrice = value;
                RaisePropertyChanged(nameof(TriggerPrice)); 
            }
        }

        /// <summary>
        /// First of three price bands; each band's from price, to price and percentage are
        /// independent strings, blanked together by Reset and copied together by Copy.
        /// </summary>
        public string FrmPrice1 
        {
            get { return _FrmPrice1; }
            set 
            { 
                if (string.Equals(_FrmPrice1, value, StringComparison.Ordinal))
                    return;

                _FrmPrice1 = value;
                RaisePropertyChanged(nameof(FrmPrice1)); 
            }
        }

        public string ToPrice1 
        {
            get { return _ToPrice1; }
            set 
            { 
                if (string.Equals(_ToPrice1, value, StringComparison.Ordinal))
                    return;

                _ToPrice1 = value;
                RaisePropertyChanged(nameof(ToPrice1)); 
            }
        }

        public string Perc1 
        {
            get { return _Perc1; }
            set 
            { 
                if (string.Equals(_Perc1, value, StringComparison.Ordinal))
                    return;

                _Perc1 = value;
                RaisePropertyChanged(nameof(Perc1)); 
            }
        }

        public string FrmPrice2 
        {
            get { return _FrmPrice2; }
            set 
            { 
                if (string.Equals(_FrmPrice2, value, StringComparison.Ordinal))
                    return;

                _FrmPrice2 = value;
                RaisePropertyChanged(nameof(FrmPrice2)); 
            }
        }

        public string ToPrice2 
        {
            get { return _ToPrice2; }
            set 
            { 
                if (string.Equals(_ToPrice2, value, StringComparison.Ordinal))
                    return;

                _ToPrice2 = value;
                RaisePropertyChanged(nameof(ToPrice2)); 
            }
        }

        public string Perc2 
        {
            get { return _Perc2; }
            set 
            { 
                if (string.Equals(_Perc2, value, StringComparison.Ordinal))
                    return;

                _Perc2 = value;
                RaisePropertyChanged(nameof(Perc2)); 
            }
        }

        public string FrmPrice3 
        {
            get { return _FrmPrice3; }
            set 
            { 
                if (string.Equals(_FrmPrice3, value, StringComparison.Ordinal))
                    return;

                _FrmPrice3 = value;
                RaisePropertyChanged(nameof(FrmPrice3)); 
            }
        }

        public string ToPrice3 
        {
            get { return _ToPrice3; }
            set 
            { 
                if (string.Equals(_ToPrice3, value, StringComparison.Ordinal))
                    return;

                _ToPrice3 = value;
                RaisePropertyChanged(nameof(ToPrice3)); 
            }
        }

        public string Perc3 
        {
            get { return _Perc3; }
            set 
            { 
                if (string.Equals(_Perc3, value, StringComparison.Ordinal))
                    return;

                _Perc3 = value;
                RaisePropertyChanged(nameof(Perc3)); 
            }
        }

        /// <summary>
        /// InitPov, MaxPov and MinPov are blanked on every reset and copied unconditionally.
        /// </summary>
        public string InitPov 
        {
            get { return _InitPov; }
            set 
            { 
                if (string.Equals(_InitPov, value, StringComparison.Ordinal))
                    return;

                _InitPov = value;
                RaisePropertyChanged(nameof(InitPov)); 
            }
        }

        public string MaxPov 
        {
            get { return _MaxPov; }
            set 
            { 
                if (string.Equals(_MaxPov, value, StringComparison.Ordinal))
                    return;

                _MaxPov = value;
                RaisePropertyChanged(nameof(MaxPov)); 
            }
        }

        public string MinPov 
        {
            get { return _MinPov; }
            set 
            { 
                if (string.Equals(_MinPov, value, StringComparison.Ordinal))
                    return;

                _MinPov = value;
                RaisePropertyChanged(nameof(MinPov)); 
            }
        }

        /// <summary>
        /// Reset gives true; Copy may bring in null from the source, and object.Equals then treats
        /// null and false as different values.
        /// </summary>
        public bool? PriceUpDown 
        {
            get { return _PriceUpDown; }
            set 
            { 
                if (object.Equals(_PriceUpDown, value))
                    return;

                _PriceUpDown = value;
                RaisePropertyChanged(nameof(PriceUpDown)); 
            }
        }

        /// <summary>
        /// Reset gives false, the opposite default to PriceUpDown.
        /// </summary>
        public bool? PriceUpDown2 
        {
            get { return _PriceUpDown2; }
            set 
            { 
                if (object.Equals(_PriceUpDown2, value))
                    return;

                _PriceUpDown2 = value;
                RaisePropertyChanged(nameof(PriceUpDown2)); 
            }
        }

        public string ModifyPartcPerc 
        {
            get { return _ModifyPartcPerc; }
            set 
            { 
                if (string.Equals(_ModifyPartcPerc, value, StringComparison.Ordinal))
                    return;

                _ModifyPartcPerc = value;
                RaisePropertyChanged(nameof(ModifyPartcPerc)); 
            }
        }

        public string ModifyPartcPerc2 
        {
            get { return _ModifyPartcPerc2; }
            set 
            { 
                if (string.Equals(_ModifyPartcPerc2, value, StringComparison.Ordinal))
                    return;

                _ModifyPartcPerc2 = value;
                RaisePropertyChanged(nameof(ModifyPartcPerc2)); 
            }
        }

        public string PriceChangePerc 
        {
            get { return _PriceChangePerc; }
            set 
            { 
                if (string.Equals(_PriceChangePerc, value, StringComparison.Ordinal))
                    return;

                _PriceChangePerc = value;
                RaisePropertyChanged(nameof(PriceChangePerc)); 
            }
        }

        public string PriceChangePerc2 
        {
            get { return _PriceChangePerc2; }
            set 
            { 
                if (string.Equals(_PriceChangePerc2, value, StringComparison.Ordinal))
                    return;

                _PriceChangePerc2 = value;
                RaisePropertyChanged(nameof(PriceChangePerc2)); 
            }
        }

        /// <summary>
        /// ModifyUpDown defaults to true and ModifyUpDown2 to false on every reset.
        /// </summary>
        public bool? ModifyUpDown 
        {
            get { return _ModifyUpDown; }
            set 
            { 
                if (object.Equals(_ModifyUpDown, value))
                    return;

                _ModifyUpDown = value;
                RaisePropertyChanged(nameof(ModifyUpDown)); 
            }
        }

        public bool? ModifyUpDown2 
        {
            get { return _ModifyUpDown2; }
            set 
            { 
                if (object.Equals(_ModifyUpDown2, value))
                    return;

                _ModifyUpDown2 = value;
                RaisePropertyChanged(nameof(ModifyUpDown2)); 
            }
        }

        public string DiscQtyPerc 
        {
            get { return _DiscQtyPerc; }
            set 
            { 
                if (string.Equals(_DiscQtyPerc, value, StringComparison.Ordinal))
                    return;

                _DiscQtyPerc = value;
                RaisePropertyChanged(nameof(DiscQtyPerc)); 
            }
        }

        /// <summary>
        /// PovPerc and MaxPovPerc are the only fields bSkipPov guards in Copy.
        /// </summary>
        public string PovPerc 
        {
            get { return _PovPerc; }
            set 
            { 
                if (string.Equals(_PovPerc, value, StringComparison.Ordinal))
                    return;

                _PovPerc = value;
                RaisePropertyChanged(nameof(PovPerc)); 
            }
        }

        public string MaxPovPerc 
        {
            get { return _MaxPovPerc; }
            set 
            { 
                if (string.Equals(_MaxPovPerc, value, StringComparison.Ordinal))
                    return;

                _MaxPovPerc = value;
                RaisePropertyChanged(nameof(MaxPovPerc)); 
            }
        }

        public string ThresholdPerc 
        {
            get { return _ThresholdPerc; }
            set 
            { 
                if (string.Equals(_ThresholdPerc, value, StringComparison.Ordinal))
                    return;

                _ThresholdPerc = value;
                RaisePropertyChanged(nameof(ThresholdPerc)); 
            }
        }

        public string GetItDonePricePartcPerc 
        {
            get { return _GetItDonePricePartcPerc; }
            set 
            { 
                if (string.Equals(_GetItDonePricePartcPerc, value, StringComparison.Ordinal))
                    return;

                _GetItDonePricePartcPerc = value;
                RaisePropertyChanged(nameof(GetItDonePricePartcPerc)); 
            }
        }

        public string Distribution 
        {
            get { return _Distribution; }
            set 
            { 
                if (string.Equals(_Distribution, value, StringComparison.Ordinal))
                    return;

                _Distribution = value;
                RaisePropertyChanged(nameof(Distribution)); 
            }
        }

        public string ArrivalPerc 
        {
            get { return _ArrivalPerc; }
            set 
            { 
                if (string.Equals(_ArrivalPerc, value, StringComparison.Ordinal))
                    return;

                _ArrivalPerc = value;
                RaisePropertyChanged(nameof(ArrivalPerc)); 
            }
        }

        public string MinPovPerc 
        {
            get { return _MinPovPerc; }
            set 
            { 
                if (string.Equals(_MinPovPerc, value, StringComparison.Ordinal))
                    return;

                _MinPovPerc = value;
                RaisePropertyChanged(nameof(MinPovPerc)); 
            }
        }

        /// <summary>
        /// Copied regardless of bSkipPov.
        /// </summary>
        public string MaxPovPerc1 
        {
            get { return _MaxPovPerc1; }
            set 
            { 
                if (string.Equals(_MaxPovPerc1, value, StringComparison.Ordinal))
                    return;

                _MaxPovPerc1 = value;
                RaisePropertyChanged(nameof(MaxPovPerc1)); 
            }
        }

        public string MaxPovPrice 
        {
            get { return _MaxPovPrice; }
            set 
            { 
                if (string.Equals(_MaxPovPrice, value, StringComparison.Ordinal))
                    return;

                _MaxPovPrice = value;
                RaisePropertyChanged(nameof(MaxPovPrice)); 
            }
        }

        /// <summary>
        /// Copied unless bSkipPausePrice is true.
        /// </summary>
        public string PausePrice 
        {
            get { return _PausePrice; }
            set 
            { 
                if (string.Equals(_PausePrice, value, StringComparison.Ordinal))
                    return;

                _PausePrice = value;
                RaisePropertyChanged(nameof(PausePrice)); 
            }
        }

        public string IndexName 
        {
            get { return _IndexName; }
            set 
            { 
                if (string.Equals(_IndexName, value, StringComparison.Ordinal))
                    return;

                _IndexName = value;
                RaisePropertyChanged(nameof(IndexName)); 
            }
        }

        public string IndexPrice 
        {
            get { return _IndexPrice; }
            set 
            { 
                if (string.Equals(_IndexPrice, value, StringComparison.Ordinal))
                    return;

                _IndexPrice = value;
                RaisePropertyChanged(nameof(IndexPrice)); 
            }
        }

        /// <summary>
        /// Reset sets false rather than null.
        /// </summary>
        public bool? IndexUpDown 
        {
            get { return _IndexUpDown; }
            set 
            { 
                if (object.Equals(_IndexUpDown, value))
                    return;

                _IndexUpDown = value;
                RaisePropertyChanged(nameof(IndexUpDown)); 
            }
        }

        /// <summary>
        /// DateTime.Equals compares ticks only, so assigning the same instant with a different Kind
        /// does not notify and keeps the stored Kind.
        /// </summary>
        public DateTime StartTime
        {
            get { return _StartTime; }
            set 
            { 
                if (DateTime.Equals(_StartTime,value))
                    return;

                _StartTime = value;
                RaisePropertyChanged(nameof(StartTime)); 
            }
        }

        /// <summary>
        /// Same check as StartTime; nothing here requires EndTime to come after StartTime.
        /// </summary>
        public DateTime EndTime
        {
            get { return _EndTime; }
            set 
            { 
                if (DateTime.Equals(_EndTime , value))
                    return;

                _EndTime = value;
                RaisePropertyChanged(nameof(EndTime)); 
            }
        }

        /// <summary>
        /// First of six p/s pairs; all of them are blanked on every reset, and Copy copies none of
        /// them.
        /// </summary>
        public string pArrivalPrice
        {
            get { return _pArrivalPrice; }
            set
            {
                if (string.Equals(_pArrivalPrice, value, StringComparison.Ordinal))
                    return;

                _pArrivalPrice = value;
                RaisePropertyChanged(nameof(pArrivalPrice));
            }
        }

        public string sArrivalPrice
        {
            get { return _sArrivalPrice; }
            set
            {
                if (string.Equals(_sArrivalPrice, value, StringComparison.Ordinal))
                    return;

                _sArrivalPrice = value;
                RaisePropertyChanged(nameof(sArrivalPrice));
            }
        }
        public string pVolume
        {
            get { return _pVolume; }
            set
            {
                if (string.Equals(_pVolume, value, StringComparison.Ordinal))
                    return;

                _pVolume = value;
                RaisePropertyChanged(nameof(pVolume));
            }
        }

        public string sVolume
        {
            get { return _sVolume; }
            set
            {
                if (string.Equals(_sVolume, value, StringComparison.Ordinal))
                    return;

                _sVolume = value;
                RaisePropertyChanged(nameof(sVolume));
            }
        }

        public string pBlockVolume
        {
            get { return _pBlockVolume; }
            set
            {
                if (string.Equals(_pBlockVolume, value, StringComparison.Ordinal))
                    return;

                _pBlockVolume = value;
                RaisePropertyChanged(nameof(pBlockVolume));
            }
        }

        public string sBlockVolume
        {
            get { return _sBlockVolume; }
            set
            {
                if (string.Equals(_sBlockVolume, value, StringComparison.Ordinal))
                    return;

                _sBlockVolume = value;
                RaisePropertyChanged(nameof(sBlockVolume));
            }
        }

        public string pIncVolume
        {
            get { return _pIncVolume; }
            set
            {
                if (string.Equals(_pIncVolume, value, StringComparison.Ordinal))
                    return;

                _pIncVolume = value;
                RaisePropertyChanged(nameof(pIncVolume));
            }
        }

        public string sIncVolume
        {
            get { return _sIncVolume; }
            set
            {
                if (string.Equals(_sIncVolume, value, StringComparison.Ordinal))
                    return;

                _sIncVolume = value;
                RaisePropertyChanged(nameof(sIncVolume));
            }
        }

        public string pProtPrice
        {
            get { return _pProtPrice; }
            set
            {
                if (string.Equals(_pProtPrice, value, StringComparison.Ordinal))
                    return;

                _pProtPrice = value;
                RaisePropertyChanged(nameof(pProtPrice));
            }
        }

        public string sProtPrice
        {
            get { return _sProtPrice; }
            set
            {
                if (string.Equals(_sProtPrice, value, StringComparison.Ordinal))
                    return;

                _sProtPrice = value;
                RaisePropertyChanged(nameof(sProtPrice));
            }
        }

        public string pArrivalProtPrice
        {
            get { return _pArrivalProtPrice; }
            set
            {
                if (string.Equals(_pArrivalProtPrice, value, StringComparison.Ordinal))
                    return;

                _pArrivalProtPrice = value;
                RaisePropertyChanged(nameof(pArrivalProtPrice));
            }
        }

        public string sArrivalProtPrice
        {
            get { return _sArrivalProtPrice; }
            set
            {
                if (string.Equals(_sArrivalProtPrice, value, StringComparison.Ordinal))
                    return;

                _sArrivalProtPrice = value;
                RaisePropertyChanged(nameof(sArrivalProtPrice));
            }
        }

        /// <summary>
        /// Blanked on every reset, not copied.
        /// </summary>
        public string timeValue
        {
            get { return _timeValue; }
            set
            {
                if (string.Equals(_timeValue, value, StringComparison.Ordinal))
                    return;

                _timeValue = value;
                RaisePropertyChanged(nameof(timeValue));
            }
        }

        /// <summary>
        /// VwaptimeValue and VwapPerc follow the same rule as timeValue: blanked by every Reset,
        /// never copied.
        /// </summary>
        public string VwaptimeValue
        {
            get { return _VwaptimeValue; }
            set
            {
                if (string.Equals(_VwaptimeValue, value, StringComparison.Ordinal))
                    return;

                _VwaptimeValue = value;
                RaisePropertyChanged(nameof(VwaptimeValue));
            }
        }

        public string VwapPerc
        {
            get { return _VwapPerc; }
            set
            {
                if (string.Equals(_VwapPerc, value, StringComparison.Ordinal))
                    return;

                _VwapPerc = value;
                RaisePropertyChanged(nameof(VwapPerc));
            }
        }
        #endregion

        /// <summary>
        /// Copy reads this line's value, not the source's: true stops the venue being taken from
        /// the source. Reset does not clear it.
        /// </summary>
        public bool bSplitDone;
        /// <summary>
        /// Neither Reset nor Copy reads or changes it.
        /// </summary>
        public bool bIsFixAlgo;

        /// <summary>
        /// Most backing strings stay null until Reset or a setter runs, so a caller reading before
        /// Reset sees null rather than empty.
        /// </summary>
        public AlgoItemData()
        {
            // default(DateTime) is DateTime.MinValue, which the backing fields already hold, so
            // these setters return early and raise nothing.
            StartTime = default(DateTime);
            EndTime = default(DateTime);
        }
    }
}
