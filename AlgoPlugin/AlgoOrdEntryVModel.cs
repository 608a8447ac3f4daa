/*
 * View model behind the algo order-entry window. It both binds to and directly drives the window
 * held in AlgoPluginStore.algoOrdEntry. A load call (LoadSingleItem for one BLU, LoadMLineItems
 * for several) resets all state, fills algoInfo or multiLineItems and selects the algo by name.
 * The selectedAlgoName setter then loads that algo's field set, which shows, hides and highlights
 * inputs. Percentage fields rewrite quantities, slice quantities, pause prices and pro-rata POV on
 * every line. The place command validates input, builds executors through AlgoDataHelper, sends
 * create, place, modify or submit requests through AlgoRequestHndler, and then resets and closes
 * the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using AlgoPlugin.Store;
using DevExpress.Mvvm;
using NorenPlugin;
using OmsProtos;
using static NorenPlugin.ApiConstants;
using static NorenPlugin.GeneralConvertor;

namespace AlgoPlugin
{
    /// <summary>
    /// Holds two kinds of state: single-item editing state (algoInfo, curBluInfo) and multi-line
    /// grid state (multiLineItems, selectedMLineItem). In multi-line mode algoInfo is pointed at
    /// the selected line's own AlgoItemData, so edits in the input panel land directly on that
    /// line, and the grid and the panel show the same object.
    /// </summary>
    [GuidAttribute("9E7F5F8D-B1C9-4092-B216-56FECE380335")]
    public class AlgoOrdEntryVModel : AlgoData
    {
        /// <summary>
        /// Static, so it is shared by every instance. LoadSingleItem and LoadSelectedMlineItem
        /// write it with the current BLU's transaction type. One method below declares a local of
        /// the same name, and that local hides this field inside it.
        /// </summary>
        public static string transType = "BUY";

        /// <summary>
        /// Re-read from AlgoPluginStore on every access, so it always follows whichever window
        /// instance the store currently holds. Several members check AlgoPluginStore.algoOrdEntry
        /// for null before using it.
        /// </summary>
        AlgoOrdEntry targetWin => AlgoPluginStore.algoOrdEntry;

        /// <summary>
        /// defAlgoInfo and algoInfo start as the same instance. ResetAlgoOrderEntry and
        /// LoadSelectedMlineItem point algoInfo back at defAlgoInfo, so single-item editing always
        /// works on this one object. Commands are created here once. The source lists are fixed
        /// choices except srcPriceType and srcExeType, which are refilled per scrip and per algo.
        /// </summary>
        public AlgoOrdEntryVModel()
        {
            defAlgoInfo = algoInfo = new AlgoItemData();
            cmdAlgoEditor = new RelayCommand(() => OpenAlgoEditor());
            cmdPlaceAlgo = new RelayCommand(() => DefaultbtnClick());
            cmdRefreshAlgo = new RelayCommand(() => ReloadAlgoNames());
            cmdShowPref = new RelayCommand(() => ShowPrefs());
            cmdApplySettings = new RelayCommand(() => ApplySettings());
            cmdToggleIntExt = new RelayCommand(() => ToggleIntExtAlgo());
            cmdRefreshAlgoInfo = new RelayCommand(() => RefreshAlgoReadOnlyParams());
            // Passes the grid line that is selected at execution time as the source. When no line
            // is selected, CopyExeParamInputToAll returns without copying anything.
            cmdCopyExeInput = new RelayCommand(() => CopyExeParamInputToAll(selectedMLineItem));
            cmdToggleApplyToAll = new RelayCommand(() => ToggleApplyToAll());
            cmdRecalPause = new RelayCommand(() => RecalPauseQty());
            cmdExportDef = new RelayCommand(() => ExportAlgoDef(false));
            cmdExportAllDef = new RelayCommand(() => ExportAlgoDef(true));
            cmdShowEnvParams = new RelayCommand(() => ShowEnvParams());
            cmdShowChildParams = new RelayCommand(() => ShowChildParams());
            cmdViewDistribution = new RelayCommand(() => ViewDistribution());
            cmdIndxUpdown = new RelayCommand(() => IndexUpDown());

            orderInfo = new ObservableCollection<algoQuickInfo>();
            srcExeVenue = new ObservableCollection<string>();
            srcAllVar = new ObservableCollection<string>();
            srcExeType = new ObservableCollection<string>();
            srcMktTypes = new List<string>();
            srcPriceType = new ObservableCollection<string>();
            multiLineItems = new ObservableCollection<AlgoItemData>();
            srcAlgoName = new ObservableCollection<string>();
            srcMKTExch = new ObservableCollection<string>();
            algoExtParams = new ObservableCollection<AlgoExtParams>();
            // Takes the button key as its parameter. UpDownBtnStateChange maps P1, P2, M1 and M2
            // to the direction flag it flips on algoInfo.
            cmdUpDownBtn = new DelegateCommand<string>(UpDownBtnStateChange);

            // MULTI is left out of this fixed list on purpose. SetWindowMode removes it and adds
            // it back depending on the entry mode and BLU type.
            srcExeVenue.Add("ANY");
            srcExeVenue.Add("NSE");
            srcExeVenue.Add("BSE");

            srcMKTExch.Add("NSE");
            srcMKTExch.Add("BSE");

            // The empty first entry lets the default-variant preference stay unset. LoadAlgoModes
            // then falls back to the first variant the algo offers.
            srcAllVar.Add(string.Empty);
            srcAllVar.Add("Aggressive");
            srcAllVar.Add("Normal");
            srcAllVar.Add("Passive");

            srcMktTypes.Add(AlgoConstant.STR_MKT_NORMAL);
            srcMktTypes.Add(AlgoConstant.STR_MKT_PAMO);
            srcMktTypes.Add(AlgoConstant.STR_MKT_AMO);

            // Once started, the timer reruns RefreshStatusbar every 3 seconds. RefreshStatusbar
            // starts it and ClearStatusbar stops it, so the totals keep following reference prices
            // while lines are loaded.
            timStsBar = new DispatcherTimer();
            timStsBar.Interval = TimeSpan.FromMilliseconds(3000);
            timStsBar.Tick += RefreshStatusbar;
        }

        AlgoItemData _algoInfo;
        /// <summary>
        /// Points at defAlgoInfo in single-item mode and at the selected grid line in multi-line
        /// mode. Because of the equality check, assigning the instance it already holds raises no
        /// change notification.
        /// </summary>
        public AlgoItemData algoInfo
        {
            get { return _algoInfo; }
            set
            {
                if (object.Equals(_algoInfo, value))
                    return;

                _algoInfo = value;
                this.OnPropertyChanged("algoInfo");
            }
        }
        /// <summary>
        /// The shared instance used for single-item editing. LoadSingleItem also adds it to
        /// multiLineItems as the only line, so loops over the lines cover it too.
        /// </summary>
        public AlgoItemData defAlgoInfo;
        ObservableCollection<AlgoItemData> _multiLineItems;
        public ObservableCollection<AlgoItemData> multiLineItems
        {
            get { return _multiLineItems; }
            set
            {
                if (object.Equals(_multiLineItems, value))
                    return;

                _multiLineItems = value;
                this.OnPropertyChanged("multiLineItems");
            }
        }
        /// <summary>
        /// Public backing field. Writing it directly skips both the change notification and
        /// LoadSelectedMlineItem.
        /// </summary>
        public AlgoItemData p_selectedMLineItem;
        /// <summary>
        /// Selecting a grid line loads it into the input panel through LoadSelectedMlineItem. That
        /// call also copies the previously selected line's inputs to all lines when bApplyToAll is
        /// on. Setting null only clears the selection and loads nothing.
        /// </summary>
        public AlgoItemData selectedMLineItem
        {
            get { return p_selectedMLineItem; }
            set
            {
                if (object.Equals(p_selectedMLineItem, value))
                    return;

                p_selectedMLineItem = value;
                this.OnPropertyChanged("selectedMLineItem");
                if (p_selectedMLineItem != null)
                    LoadSelectedMlineItem(p_selectedMLineItem);
            }
        }
        /// <summary>
        /// The line that was selected before the current one. LoadSelectedMlineItem copies from
        /// this line, not from the new one, so inputs typed before switching lines are spread to
        /// the rest.
        /// </summary>
        public AlgoItemData PrevSelectedMLineItem;
        ObservableCollection<algoQuickInfo> _orderInfo;
        public ObservableCollection<algoQuickInfo> orderInfo
        {
            get { return _orderInfo; }
            set
            {
                if (object.Equals(_orderInfo, value))
                    return;

                _orderInfo = value;
                this.OnPropertyChanged("orderInfo");
            }
        }
        ObservableCollection<string> _srcPriceType;
        public ObservableCollection<string> srcPriceType
        {
            get { return _srcPriceType; }
            set
            {
                if (object.Equals(_srcPriceType, value))
                    return;

                _srcPriceType = value;
                this.OnPropertyChanged("srcPriceType");
            }
        }

        ObservableCollection<string> _srcExeVenue;
        public ObservableCollection<string> srcExeVenue
        {
            get { return _srcExeVenue; }
            set
            {
                if (object.Equals(_srcExeVenue, value))
                    return;

                _srcExeVenue = value;
                this.OnPropertyChanged("srcExeVenue");
            }
        }

        string _selDefExeVenue = "ANY";
        public string selDefExeVenue
        {
            get { return _selDefExeVenue; }
            set
            {
                if (string.Equals(_selDefExeVenue, value, StringComparison.Ordinal))
                    return;

                _selDefExeVenue = value;
                this.OnPropertyChanged("selDefExeVenue");
            }
        }

        ObservableCollection<string> _srcAllVar;
        public ObservableCollection<string> srcAllVar
        {
            get { return _srcAllVar; }
            set
            {
                if (object.Equals(_srcAllVar, value))
                    return;

                _srcAllVar = value;
                this.OnPropertyChanged("srcAllVar");
            }
        }

        /// <summary>
        /// Preferred variant, saved under APLUG_DEFVARIN. LoadAlgoModes selects it when the chosen
        /// algo offers it and otherwise selects the first listed variant.
        /// </summary>
        string _selDefAlgoVar;
        public string selDefAlgoVar
        {
            get { return _selDefAlgoVar; }
            set
            {
                if (string.Equals(_selDefAlgoVar, value, StringComparison.Ordinal))
                    return;

                _selDefAlgoVar = value;
                this.OnPropertyChanged("selDefAlgoVar");
            }
        }
        ObservableCollection<string> _srcExeType;
        public ObservableCollection<string> srcExeType
        {
            get { return _srcExeType; }
            set
            {
                if (object.Equals(_srcExeType, value))
                    return;

                _srcExeType = value;
                this.OnPropertyChanged("srcExeType");
            }
        }

        /// <summary>
        /// A plain List rather than an observable collection, filled once in the constructor with
        /// three market types.
        /// </summary>
        List<string> _srcMktTypes;
        public List<string> srcMktTypes
        {
            get { return _srcMktTypes; }
            set
            {
                if (object.Equals(_srcMktTypes, value))
                    return;

                _srcMktTypes = value;
                this.OnPropertyChanged("srcMktTypes");
            }
        }
        /// <summary>
        /// Exposes the store's shared collection directly. No change notification is raised here;
        /// the bound list updates through the collection itself.
        /// </summary>
        public ObservableCollection<string> srcDistrib => AlgoPluginStore.algoDistribNames;

        public ObservableCollection<string> srcIndexList => AlgoPluginStore.indexList;
        
        /// <summary>
        /// ResetAlgoOrderEntry replaces this whole collection with the host's online users, so the
        /// setter's notification is what refreshes the bound selector.
        /// </summary>
        ObservableCollection<string> _srcUsers;
        public ObservableCollection<string> srcUsers
        {
            get { return _srcUsers; }
            set
            {
                if (object.Equals(_srcUsers, value))
                    return;

                _srcUsers = value;
                this.OnPropertyChanged("srcUsers");
            }
        }
        ObservableCollection<string> _srcMKTExch;
        public ObservableCollection<string> srcMKTExch
        {
            get { return _srcMKTExch; }
            set
            {
                if (object.Equals(_srcMKTExch, value))
                    return;

                _srcMKTExch = value;
                this.OnPropertyChanged("srcMKTExch");
            }
        }
        string _loadedAlgoStatus;
        public string loadedAlgoStatus
        {
            get { return _loadedAlgoStatus; }
            set
            {
                if (string.Equals(_loadedAlgoStatus, value, StringComparison.Ordinal))
                    return;

                _loadedAlgoStatus = value;
                this.OnPropertyChanged("loadedAlgoStatus");
            }
        }
        string _algoWinTitle = "Algo OrderEntry-v1.0.0";
        public string algoWinTitle
        {
            get { return _algoWinTitle; }
            set
            {
                if (string.Equals(_algoWinTitle, value, StringComparison.Ordinal))
                    return;

                _algoWinTitle = value;
                this.OnPropertyChanged("algoWinTitle");
            }
        }
        /// <summary>
        /// Shows the user selector. SetWindowMode turns it on only for CREATEALGO on a basket or
        /// line. In SUBMIT mode an empty selectedUser is filled with the logged-in user instead.
        /// </summary>
        bool _ShowUsrSel;
        public bool ShowUsrSel
        {
            get { return _ShowUsrSel; }
            set
            {
                if (_ShowUsrSel == value)
                    return;

                _ShowUsrSel = value;
                this.OnPropertyChanged("ShowUsrSel");
            }
        }
        bool _bShowStsBar = true;
        public bool bShowStsBar
        {
            get { return _bShowStsBar; }
            set
            {
                if (_bShowStsBar == value)
                    return;

                _bShowStsBar = value;
                this.OnPropertyChanged("bShowStsBar");
            }
        }
        /// <summary>
        /// Auto-resize fixes the window to minimize-only, sets its width to 650, sizes it to
        /// content and caps the grid at 200 pixels tall. Turning it off allows resizing and lets
        /// the grid grow to 2000. Passing through Manual before WidthAndHeight makes the second
        /// assignment a real change even when WidthAndHeight was already set.
        /// </summary>
        public bool bIsAutoResize { get => p_bIsAutoResize; set {
        if (p_bIsAutoResize == value)
            return;

				p_bIsAutoResize = value;
				OnPropertyChanged("bIsAutoResize");
                // When the window does not exist yet, the flag is still stored and notified; only
                // the layout changes are skipped.
                if (AlgoPluginStore.algoOrdEntry == null) return;
                if (p_bIsAutoResize)
                {
                    targetWin.ResizeMode = ResizeMode.CanMinimize;
                    targetWin.SizeToContent = SizeToContent.Manual;
                    targetWin.Width = 650;
                    targetWin.SizeToContent = SizeToContent.WidthAndHeight;
                    targetWin.gridMultLines.MaxHeight = 200;
                }
                else
                {
                    targetWin.ResizeMode = ResizeMode.CanResize;
                    targetWin.SizeToContent = SizeToContent.Manual;
                    targetWin.SizeToContent = SizeToContent.WidthAndHeight;
                    targetWin.gridMultLines.MaxHeight = 2000;
                }
        } }
        /// <summary>
        /// Public backing field, default true. Writing it directly bypasses the window layout
        /// changes made in the setter.
        /// </summary>
        public bool p_bIsAutoResize = true;
        /// <summary>
        /// Toggling the flag either way copies the selected line's inputs to every other line
        /// immediately. It then refreshes the status bar totals, because the copy may have changed
        /// quantities.
        /// </summary>
        public bool bApplyToAll { get => p_bApplyToAll; set {
					if (p_bApplyToAll == value)
            return;

				p_bApplyToAll = value;
				OnPropertyChanged("bApplyToAll");
                CopyExeParamInputToAll(selectedMLineItem);
                RefreshStatusbar(null, null);
        } }
        public bool p_bApplyToAll = true;
        /// <summary>
        /// Chooses the base for percentage quantities. When set, the quantity percentage uses the
        /// BLU's total quantity and the slice percentage uses the line's order quantity. When
        /// clear, both use the residual quantity.
        /// </summary>
        bool _bPercOnTotQty;
        public bool bPercOnTotQty
        {
            get { return _bPercOnTotQty; }
            set
            {
                if (_bPercOnTotQty == value)
                    return;

                _bPercOnTotQty = value;
                this.OnPropertyChanged("bPercOnTotQty");
            }
        }
        /// <summary>
        /// When on, DefaultbtnClick checks the range of the Qty % text before placing. Saved under
        /// APLUG_PERC_QTY.
        /// </summary>
        bool _bShowQtyInPerc;
        public bool bShowQtyInPerc
        {
            get { return _bShowQtyInPerc; }
            set
            {
                if (_bShowQtyInPerc == value)
                    return;

                _bShowQtyInPerc = value;
                this.OnPropertyChanged("bShowQtyInPerc");
            }
        }
        bool _bShowSliceQtyInPerc;
        /// <summary>
        /// Also passed to AlgoItemData.Copy, so copying between lines knows that slice quantity is
        /// entered as a percentage. When on, DefaultbtnClick also checks the slice % range.
        /// </summary>
        public bool bShowSliceQtyInPerc { get => _bShowSliceQtyInPerc; set {
					if (_bShowSliceQtyInPerc == value)
            return;

				_bShowSliceQtyInPerc = value;
				this.OnPropertyChanged("bShowSliceQtyInPerc");
        } }
        bool _bShowPausePriceInPerc;
        /// <summary>
        /// Passed to AlgoItemData.Copy together with lPauseQtyOffSet. When on, DefaultbtnClick
        /// checks the pause price % range. Its saved default is on.
        /// </summary>
        public bool bShowPausePriceInPerc
        {
            get { return _bShowPausePriceInPerc; }
            set
            {
                if (_bShowPausePriceInPerc == value)
                    return;

                _bShowPausePriceInPerc = value;
                this.OnPropertyChanged("bShowPausePriceInPerc");
            }
        }
        bool _bSubmitOnEnter = true;
        /// <summary>
        /// Mirrored onto btnPlaceAlgo.IsDefault whenever settings are loaded or applied, so
        /// pressing Enter triggers the place button.
        /// </summary>
        public bool bSubmitOnEnter
        {
            get { return _bSubmitOnEnter; }
            set
            {
                if (_bSubmitOnEnter == value)
                    return;

                _bSubmitOnEnter = value;
                this.OnPropertyChanged("bSubmitOnEnter");
            }
        }
        RelayCommand _cmdAlgoEditor;
        /// <summary>
        /// The command properties are all assigned once in the constructor. Their setters exist for
        /// binding and raise notification only if a command is replaced.
        /// </summary>
        public RelayCommand cmdAlgoEditor
        {
            get { return _cmdAlgoEditor; }
            set
            {
                if (object.Equals(_cmdAlgoEditor, value))
                    return;

                _cmdAlgoEditor = value;
                this.OnPropertyChanged("cmdAlgoEditor");
            }
        }
        RelayCommand _cmdPlaceAlgo;
        public RelayCommand cmdPlaceAlgo
        {
            get { return _cmdPlaceAlgo; }
            set
            {
                if (object.Equals(_cmdPlaceAlgo, value))
                    return;

                _cmdPlaceAlgo = value;
                this.OnPropertyChanged("cmdPlaceAlgo");
            }
        }

        RelayCommand _cmdRefreshAlgo;
        public RelayCommand cmdRefreshAlgo
        {
            get { return _cmdRefreshAlgo; }
            set
            {
                if (object.Equals(_cmdRefreshAlgo, value))
                    return;

                _cmdRefreshAlgo = value;
                this.OnPropertyChanged("cmdRefreshAlgo");
            }
        }
        RelayCommand _cmdShowPref;
        public RelayCommand cmdShowPref
        {
            get { return _cmdShowPref; }
            set
            {
                if (object.Equals(_cmdShowPref, value))
                    return;

                _cmdShowPref = value;
                this.OnPropertyChanged("cmdShowPref");
            }
        }
        RelayCommand _cmdApplySettings;
        public RelayCommand cmdApplySettings
        {
            get { return _cmdApplySettings; }
            set
            {
                if (object.Equals(_cmdApplySettings, value))
                    return;

                _cmdApplySettings = value;
                this.OnPropertyChanged("cmdApplySettings");
            }
        }
        RelayCommand _cmdToggleIntExt;
        public RelayCommand cmdToggleIntExt
        {
            get { return _cmdToggleIntExt; }
            set
            {
                if (object.Equals(_cmdToggleIntExt, value))
                    return;

                _cmdToggleIntExt = value;
                this.OnPropertyChanged("cmdToggleIntExt");
            }
        }
        RelayCommand _cmdCopyExeInput;
        public RelayCommand cmdCopyExeInput
        {
            get { return _cmdCopyExeInput; }
            set
            {
                if (object.Equals(_cmdCopyExeInput, value))
                    return;

                _cmdCopyExeInput = value;
                this.OnPropertyChanged("cmdCopyExeInput");
            }
        }
        RelayCommand _cmdRefreshAlgoInfo;
        public RelayCommand cmdRefreshAlgoInfo
        {
            get { return _cmdRefreshAlgoInfo; }
            set
            {
                if (object.Equals(_cmdRefreshAlgoInfo, value))
                    return;

                _cmdRefreshAlgoInfo = value;
                this.OnPropertyChanged("cmdRefreshAlgoInfo");
            }
        }

    RelayCommand _cmdIndxUpdown;
        public RelayCommand cmdIndxUpdown
        {
            get { return _cmdIndxUpdown; }
            set
            {
                if (object.Equals(_cmdIndxUpdown, value))
                    return;

                _cmdIndxUpdown = value;
                this.OnPropertyChanged("cmdIndxUpdown");
            }
        }
    DelegateCommand<string> _cmdUpDownBtn;
        public DelegateCommand<string> cmdUpDownBtn
        {
            get { return _cmdUpDownBtn; }
            set
            {
                if (object.Equals(_cmdUpDownBtn, value))
                    return;

                _cmdUpDownBtn = value;
                this.OnPropertyChanged("cmdUpDownBtn");
            }
        }
        RelayCommand _cmdExportDef;
        public RelayCommand cmdExportDef
        {
            get { return _cmdExportDef; }
            set
            {
                if (object.Equals(_cmdExportDef, value))
                    return;

                _cmdExportDef = value;
                this.OnPropertyChanged("cmdExportDef");
            }
        }
        RelayCommand _cmdExportAllDef;
        public RelayCommand cmdExportAllDef
        {
            get { return _cmdExportAllDef; }
            set
            {
                if (object.Equals(_cmdExportAllDef, value))
                    return;

                _cmdExportAllDef = value;
                this.OnPropertyChanged("cmdExportAllDef");
            }
        }
        RelayCommand _cmdShowEnvParams;
        public RelayCommand cmdShowEnvParams
        {
            get { return _cmdShowEnvParams; }
            set
            {
                if (object.Equals(_cmdShowEnvParams, value))
                    return;

                _cmdShowEnvParams = value;
                this.OnPropertyChanged("cmdShowEnvParams");
            }
        }
        RelayCommand _cmdShowChildParams;
        public RelayCommand cmdShowChildParams
        {
            get { return _cmdShowChildParams; }
            set
            {
                if (object.Equals(_cmdShowChildParams, value))
                    return;

                _cmdShowChildParams = value;
                this.OnPropertyChanged("cmdShowChildParams");
            }
        }
        RelayCommand _cmdToggleApplyToAll;
        public RelayCommand cmdToggleApplyToAll
        {
            get { return _cmdToggleApplyToAll; }
            set
            {
                if (object.Equals(_cmdToggleApplyToAll, value))
                    return;

                _cmdToggleApplyToAll = value;
                this.OnPropertyChanged("cmdToggleApplyToAll");
            }
        }
        RelayCommand _cmdRecalPause;
        public RelayCommand cmdRecalPause
        {
            get { return _cmdRecalPause; }
            set
            {
                if (object.Equals(_cmdRecalPause, value))
                    return;

                _cmdRecalPause = value;
                this.OnPropertyChanged("cmdRecalPause");
            }
        }
        RelayCommand _cmdViewDistribution;
        public RelayCommand cmdViewDistribution
        {
            get { return _cmdViewDistribution; }
            set
            {
                if (object.Equals(_cmdViewDistribution, value))
                    return;

                _cmdViewDistribution = value;
                this.OnPropertyChanged("cmdViewDistribution");
            }
        }
        AlgoBasketOrderInfo _curBluInfo;
        /// <summary>
        /// The BLU being edited in single-item mode, or the selected line's BLU in multi-line mode.
        /// The extern-algo create paths read ids and args from it rather than from the executor.
        /// </summary>
        public AlgoBasketOrderInfo curBluInfo
        {
            get { return _curBluInfo; }
            set
            {
                if (object.Equals(_curBluInfo, value))
                    return;

                _curBluInfo = value;
                this.OnPropertyChanged("curBluInfo");
            }
        }
        ObservableCollection<string> _srcAlgoName;
        public ObservableCollection<string> srcAlgoName
        {
            get { return _srcAlgoName; }
            set
            {
                if (object.Equals(_srcAlgoName, value))
                    return;

                _srcAlgoName = value;
                this.OnPropertyChanged("srcAlgoName");
            }
        }
        ObservableCollection<AlgoExtParams> _algoExtParams;
        public ObservableCollection<AlgoExtParams> algoExtParams
        {
            get { return _algoExtParams; }
            set
            {
                if (object.Equals(_algoExtParams, value))
                    return;

                _algoExtParams = value;
                this.OnPropertyChanged("algoExtParams");
            }
        }
        private bool p_bMyAlgo;
        /// <summary>
        /// Switches the algo list between store algo names (false) and the myAlgoNames list (true).
        /// Each switch clears the chosen algo, the extern parameters and the combo selection. It
        /// then resets algoInfo and the fields before refilling srcAlgoName, so the new list always
        /// starts with nothing selected.
        /// </summary>
        public bool bMyAlgo
        {
            get { return p_bMyAlgo; }
            set
            {
                if (p_bMyAlgo == value)
                    return;

                p_bMyAlgo = value;
                this.OnPropertyChanged("bMyAlgo");

                srcAlgoName.Clear();
                algoExtParams.Clear();
                selectedAlgoName = string.Empty;
                if (AlgoPluginStore.algoOrdEntry != null)
                    AlgoPluginStore.algoOrdEntry.comboAlgoNames.SelectedIndex = -1;

                algoInfo.Reset(false);
                ShowAllFields();

                if (p_bMyAlgo)
                {
                    // With bMyAlgo on, OnAlgoNameChange looks the chosen name up in
                    // extAlgoInfoMap. A name missing from that map therefore loads no parameters.
                    foreach (var algoName in AlgoPluginStore.myAlgoNames)
                        srcAlgoName.Add(algoName);
                }
                else
                {
                    foreach (var algoName in AlgoPluginStore.algoNames)
                        srcAlgoName.Add(algoName);
                }
            }
        }
        /// <summary>
        /// Set while lines are being loaded, so that the algo-name change and RefreshLoadedAlgo do
        /// not reset every grid line's parameters. LoadMLineItems clears it only inside its delayed
        /// callback, after the first line's executor data has been loaded.
        /// </summary>
        public bool bDisableAlgoLoad;
        /// <summary>
        /// Runs only for a non-empty name. For store algos it refills the variant combo and loads
        /// the definition's executor data into every grid line or into algoInfo. If no definition
        /// is loaded in any variant, it requests one instead. For extern algos it builds parameter
        /// objects for algoInfo and the bound list. It always starts by clearing the bound extern
        /// list.
        /// </summary>
        private void OnAlgoNameChange()
        {
            algoExtParams.Clear();
            if (!bMyAlgo)
            {
                    // Select1st is true, so this sets comboExeType.SelectedItem to the preferred
                    // or first variant. The next line reads that selection back as the variant to
                    // load.
                    LoadAlgoModes(selectedAlgoName, true);
                    var algoMode = AlgoPluginStore.algoOrdEntry.comboExeType.SelectedItem?.ToString();
                    // Found by name regardless of variant. Its ExecutorData supplies the default
                    // values copied into the items.
                    var algoDef = AlgoPluginStore.GetAlgoDefinition_AnyVar(selectedAlgoName);
                    if (algoDef != null)
                    {
                        if (bMultiLineMode)
                        {
                            if (!bDisableAlgoLoad)
                                ResetMlineParams(algoDef.ExecutorData, algoMode, null);
                        }
                        else
                        {
                            algoInfo.SetExeType(algoMode);
                            LoadSelectedAlgo(algoDef.ExecutorData, algoInfo, curBluInfo?.scripInfo);
                        }

                        // Loading replaces the items' values, so pause quantities are recomputed
                        // afterwards, but only when entering new algos (CREATEALGO or PLACEALGO).
                        if (algoEntryMode == AlgoEntryMode.CREATEALGO || algoEntryMode == AlgoEntryMode.PLACEALGO)
                            RecalPauseQty();
                    }
                    else if (!AlgoPluginStore.IsAlgoDefLoadedAnyVar(selectedAlgoName))
                        AlgoRequestHndler.GetAlgoInfoAllVar(selectedAlgoName, true);

                    // Passing true keeps the quantity percentage, so line quantities are not
                    // rewritten. The pro-rata, slice and pause percentages are still cleared.
                    ResetPercFields(true);
                
            }
            else if (AlgoPluginStore.extAlgoInfoMap.ContainsKey(selectedAlgoName))
            {
                var extAlgoList = AlgoPluginStore.extAlgoInfoMap[selectedAlgoName];
                if (extAlgoList == null) return;


                if (bMultiLineMode)
                {
                    if (!bDisableAlgoLoad)
                        ResetMlineParams(null, null, extAlgoList);
                }
                else
                {
                    if (algoInfo.extAlgoInfo == null)
                        algoInfo.extAlgoInfo = new List<AlgoExtParams>();

                    algoInfo.extAlgoInfo.Clear();
                    foreach (var param in extAlgoList)
                    {
                        // A new AlgoExtParams is built from each store entry. The same new object
                        // goes into both algoInfo.extAlgoInfo and algoExtParams, so edits made in
                        // the bound list reach algoInfo.
                        var exParams = new AlgoExtParams(param);
                        algoInfo.extAlgoInfo.Add(exParams);
                        algoExtParams.Add(exParams);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes a variant change to every grid line, but only in multi-line mode with
        /// bCopyAlgoVar on. An empty variant or single-item mode is ignored. It sets the variant
        /// only and does not reload definitions.
        /// </summary>
        public void OnAlgoModeChange(string selectedAlgoMode)
        {
            if (string.IsNullOrEmpty(selectedAlgoMode)) return;

            if (!bMultiLineMode) return;
            if (!bCopyAlgoVar) return;

            foreach (var itm in multiLineItems)
            {
                itm.SetExeType(selectedAlgoMode);
            }
        }
        /// <summary>
        /// Public backing field. Writing it directly skips both the notification and
        /// OnAlgoNameChange.
        /// </summary>
        public string p_selectedAlgoName;
        public string selectedAlgoName
        {
            get { return p_selectedAlgoName; }
            set
            {
                if (string.Equals(p_selectedAlgoName, value, StringComparison.Ordinal))
                    return;

                p_selectedAlgoName = value;
                this.OnPropertyChanged("selectedAlgoName");

                // Clearing the name to empty only raises the notification. The previous algo's
                // parameters stay until the caller resets them, which ReloadAlgoNames and
                // ResetAlgoOrderEntry do separately.
                if (!string.IsNullOrEmpty(p_selectedAlgoName))
                    OnAlgoNameChange();
            }
        }

        private AlgoEntryMode _algoEntryMode;
        /// <summary>
        /// Besides storing the mode, the setter sets b_EnableMod and a generic button caption.
        /// SetWindowMode, which the load paths call afterwards, overwrites that caption with one
        /// naming the BLU type. Only DISPLAY turns editing off.
        /// </summary>
        public AlgoEntryMode algoEntryMode
        {
            get { return _algoEntryMode; }
            set
            {
                if (_algoEntryMode == value)
                    return;

                _algoEntryMode = value;
                this.OnPropertyChanged("algoEntryMode");

                switch (_algoEntryMode)
                {
                    case AlgoEntryMode.CREATEALGO:
                        b_EnableMod = true;
                        placeBtnTxt = "Place Algo";
                        break;
                    case AlgoEntryMode.PLACEALGO:
                        b_EnableMod = true;
                        placeBtnTxt = "Place Algo";
                        break;
                    case AlgoEntryMode.MODIFY:
                        b_EnableMod = true;
                        placeBtnTxt = "Modify Line";
                        break;
                    case AlgoEntryMode.DISPLAY:
                        b_EnableMod = false;
                        placeBtnTxt = "Place Algo";
                        break;
                    case AlgoEntryMode.SUBMIT:
                    case AlgoEntryMode.SUBMIT_BKT:
                        b_EnableMod = true;
                        placeBtnTxt = "Submit";
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the window state from scratch on each call. It first turns the user selector
        /// off, enables the quantity and soft-price panels, hides the environment checkbox and
        /// removes MULTI from the venues. Then each mode turns on what it needs. Example:
        /// CREATEALGO on a Line gives "Create Line", shows the user selector and offers MULTI. The
        /// same mode on an UnderLine gives "Create UnderLine" with neither.
        /// </summary>
        public void SetWindowMode(AlgoEntryMode mode, BluType bType)
        {
            var bluTxt = string.Empty;
            if (bType == BluType.Basket)
            {
                bluTxt = " Basket";
            }
            else
                bluTxt = bType == BluType.Line ? " Line" : " UnderLine";
            ShowUsrSel = false;
            targetWin.panelQtyEdit.IsEnabled = true;
            targetWin.panelSoftPrice.IsEnabled = true;
            targetWin.chkShowEnv.Visibility = Visibility.Collapsed;
            // Removing before any Add keeps at most one MULTI entry, however often the mode is
            // set.
            srcExeVenue.Remove("MULTI");
            switch (mode)
            {
                case AlgoEntryMode.CREATEALGO:
                    b_EnableMod = true;
                    EnblMyAlgoTogl = true;
                    placeBtnTxt = "Create" + bluTxt;
                    if (bType != BluType.UnderLine)
                    {
                        ShowUsrSel = true;
                        srcExeVenue.Add("MULTI");
                    }
                    break;
                case AlgoEntryMode.PLACEALGO:
                    b_EnableMod = true;
                    EnblMyAlgoTogl = true;
                    placeBtnTxt = "Place" + bluTxt;
                    if (bType != BluType.UnderLine)
                        srcExeVenue.Add("MULTI");
                    break;
                case AlgoEntryMode.MODIFY:
                    b_EnableMod = true;
                    EnblMyAlgoTogl = false;
                    placeBtnTxt = "Modify" + bluTxt;
                    targetWin.chkShowEnv.Visibility = Visibility.Visible;
                    // Clears the quantity percentage. The setter returns early on an empty value,
                    // so the loaded line quantities are left untouched.
                    percQtyIn = string.Empty;
                    break;
                case AlgoEntryMode.DISPLAY:
                    b_EnableMod = false;
                    EnblMyAlgoTogl = false;
                    placeBtnTxt = "View" + bluTxt;
                    targetWin.chkShowEnv.Visibility = Visibility.Visible;
                    break;
                case AlgoEntryMode.SUBMIT:
                case AlgoEntryMode.SUBMIT_BKT:
                    b_EnableMod = true;
                    EnblMyAlgoTogl = false;
                    placeBtnTxt = "Submit";

                    // A submit needs a user on the item, so an empty one is filled with the
                    // logged-in user. Quantity and soft price are then locked, which fits
                    // ActionOnSingleItem's rule that a submit must use the full quantity.
                    if (algoInfo != null && string.IsNullOrEmpty(algoInfo.selectedUser))
                        algoInfo.selectedUser = AlgoPluginStore.uftactions.GetLoggedInUser();

                    AlgoPluginStore.algoOrdEntry.panelQtyEdit.IsEnabled = false;
                    AlgoPluginStore.algoOrdEntry.panelSoftPrice.IsEnabled = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the price types from the order types the host allows. A scrip with OptionType
        /// DS gets only DS. Any other scrip gets LMT and LMT IOC when LMT is allowed, plus MKT when
        /// MKT is allowed. The first entry becomes the selection. If the host returns null, the
        /// list stays empty and nothing is selected.
        /// </summary>
        public void UpdateOrdTypesOnScrip(ScripData scripData)
        {
            srcPriceType.Clear();

            var ordTypList = AlgoPluginStore.uftactions.GetOrderTypes();
            if (ordTypList != null)
            {
                if (scripData != null && scripData.OptionType == "DS")
                {
                    srcPriceType.Add("DS");
                }
                else
                {
                    if (ordTypList.Contains("LMT"))
                    {
                        srcPriceType.Add("LMT");
                        srcPriceType.Add(AlgoConstant.UI_LIOC);
                    }
                    if (ordTypList.Contains("MKT"))
                        srcPriceType.Add("MKT");
                }

                if (srcPriceType.Count > 0)
                {
                    if (algoInfo != null)
                    {
                        // Sets both the bound value and the combo index to the first type.
                        algoInfo.selectedOrdType = srcPriceType[0];
                        AlgoPluginStore.algoOrdEntry.comboPriceType.SelectedIndex = 0;
                    }
                }
            }
        }
        private BluType _algoBluType;
        /// <summary>
        /// Basket, Line or UnderLine of the BLU being edited. It decides between basket creation
        /// and line creation. The extern create path also uses it to pick line or underline.
        /// </summary>
        public BluType algoBluType
        {
            get { return _algoBluType; }
            set
            {
                if (_algoBluType == value)
                    return;

                _algoBluType = value;
                this.OnPropertyChanged("algoBluType");
            }
        }
        bool _bMultiLineMode;
        /// <summary>
        /// Set only through SetSingleOrMultiMode. When false, pro-rata handling, variant copying,
        /// copy-to-all and grid line loading all return early.
        /// </summary>
        public bool bMultiLineMode
        {
            get { return _bMultiLineMode; }
            set
            {
                if (_bMultiLineMode == value)
                    return;

                _bMultiLineMode = value;
                this.OnPropertyChanged("bMultiLineMode");
            }
        }
        bool _bCopyAlgoVar=true;
        /// <summary>
        /// When on, a variant change is pushed to every line, and AlgoItemData.Copy is told to copy
        /// the variant as well.
        /// </summary>
        public bool bCopyAlgoVar
        {
            get { return _bCopyAlgoVar; }
            set
            {
                if (_bCopyAlgoVar == value)
                    return;

                _bCopyAlgoVar = value;
                this.OnPropertyChanged("bCopyAlgoVar");
            }
        }
        bool _bSameScripAndTrans = true;
        /// <summary>
        /// Computed by multi_IsSameScripsAndTransType when multiple lines are loaded. Pro-rata is
        /// refused when it is false, and the flag is also passed to AlgoItemData.Copy.
        /// </summary>
        public bool bSameScripAndTrans
        {
            get { return _bSameScripAndTrans; }
            set
            {
                if (_bSameScripAndTrans == value)
                    return;

                _bSameScripAndTrans = value;
                this.OnPropertyChanged("bSameScripAndTrans");
            }
        }
        string _prefStartTime = "00:00:00";
        /// <summary>
        /// Offsets entered in the preferences popup. ApplySettings rejects any value that is not a
        /// valid hh:mm:ss time and saves nothing in that case.
        /// </summary>
        public string prefStartTime
        {
            get { return _prefStartTime; }
            set
            {
                if (string.Equals(_prefStartTime, value, StringComparison.Ordinal))
                    return;

                _prefStartTime = value;
                this.OnPropertyChanged("prefStartTime");
            }
        }
        string _prefEndTime = "00:00:00";
        public string prefEndTime
        {
            get { return _prefEndTime; }
            set
            {
                if (string.Equals(_prefEndTime, value, StringComparison.Ordinal))
                    return;

                _prefEndTime = value;
                this.OnPropertyChanged("prefEndTime");
            }
        }
        string _prefPauseQty = "0";
        /// <summary>
        /// Text form of the pause offset in lots. lPauseQtyOffSet holds the parsed value and is
        /// updated on load and on apply.
        /// </summary>
        public string prefPauseQty
        {
            get { return _prefPauseQty; }
            set
            {
                if (string.Equals(_prefPauseQty, value, StringComparison.Ordinal))
                    return;

                _prefPauseQty = value;
                this.OnPropertyChanged("prefPauseQty");
            }
        }
        long _lPauseQtyOffSet;
        /// <summary>
        /// Pause offset in lots. RecalPauseQty sets each line's pause quantity to its order
        /// quantity minus offset times lot size. A value of zero or less turns off both that
        /// recalculation and the pause check in DefaultbtnClick.
        /// </summary>
        public long lPauseQtyOffSet
        {
            get { return _lPauseQtyOffSet; }
            set
            {
                if (_lPauseQtyOffSet == value)
                    return;

                _lPauseQtyOffSet = value;
                this.OnPropertyChanged("lPauseQtyOffSet");
            }
        }
        bool _bIs24HForm;
        /// <summary>
        /// Saved under APLUG_12HR. True selects the HH:mm:ss mask; false selects the hh:mm:ss:tt
        /// mask.
        /// </summary>
        public bool bIs24HForm
        {
            get { return _bIs24HForm; }
            set
            {
                if (_bIs24HForm == value)
                {
                    return;
                }

                _bIs24HForm = value;
                this.OnPropertyChanged("bIs24HForm");
            }
        }

        string _defTimeMask = "hh:mm:ss:tt";
        public string defTimeMask
        {
            get { return _defTimeMask; }
            set
            {
                if (string.Equals(_defTimeMask, value, StringComparison.Ordinal))
                {
                    return;
                }

                _defTimeMask = value;
                this.OnPropertyChanged("defTimeMask");
            }
        }

        /// <summary>
        /// Percentage of each line's base quantity to order. An empty value is stored but not
        /// applied. Values above 100 are capped and the field is rewritten to 100. Values of zero
        /// or below are stored but ignored by ApplyPercQtyOnMultiLines. Example: typing 150 stores
        /// 100, and each line gets its full base quantity.
        /// </summary>
        public string p_percQtyIn = "100"; // Perc Qty Input
        public string percQtyIn
        {
            get { return p_percQtyIn; }
            set {
                if (string.Equals(p_percQtyIn, value, StringComparison.Ordinal))
					        return;

				        p_percQtyIn = value;
                this.OnPropertyChanged("percQtyIn");
                if (string.IsNullOrEmpty(value)) return;

                var dVal = GetDoubleValue(p_percQtyIn);
                if (dVal > 100)
                {
                  dVal = 100;
                  p_percQtyIn = "100";
                  // Raised a second time so the bound text box shows the capped value instead of
                  // what was typed.
                  this.OnPropertyChanged("percQtyIn");
                }
                ApplyPercQtyOnMultiLines(dVal);
            }
        }
        public string p_percSliceQty = "";
        /// <summary>
        /// Capped at 100 the same way as percQtyIn. The result goes to
        /// ApplyPercSliceQtyOnMultiLines, which writes SliceQty on every line.
        /// </summary>
        public string percSliceQty { get => p_percSliceQty; set {
					if (string.Equals(p_percSliceQty, value, StringComparison.Ordinal))
            return;

				p_percSliceQty = value;
				OnPropertyChanged("percSliceQty");
                if (string.IsNullOrEmpty(value)) return;

                var dVal = GetDoubleValue(p_percSliceQty);
                if (dVal > 100)
                {
                    dVal = 100;
                    p_percSliceQty = "100";
                    OnPropertyChanged("percSliceQty");
                }
                ApplyPercSliceQtyOnMultiLines(dVal);
        } }
        public string p_percPausePrice = "";
        /// <summary>
        /// Capped at 100. The percentage is the distance from each scrip's reference price at which
        /// ApplyPercPausePriceOnMultiLines sets the pause price.
        /// </summary>
        public string percPausePrice { get => p_percPausePrice; set {
					if (string.Equals(p_percPausePrice, value, StringComparison.Ordinal))
            return;

				p_percPausePrice = value;
				OnPropertyChanged("percPausePrice");
                if (string.IsNullOrEmpty(value)) return;

                var dVal = GetDoubleValue(p_percPausePrice);
                if (dVal > 100)
                {
                    dVal = 100;
                    p_percPausePrice = "100";
                    OnPropertyChanged("percPausePrice");
                }
                ApplyPercPausePriceOnMultiLines(dVal);
        } }

        public bool p_chkProRata = true;
        /// <summary>
        /// Toggling it disables the POV inputs or restores them through OnProRataCheck_UnCheck. The
        /// pro-rata value itself is spread only through percProRata.
        /// </summary>
        public bool chkProRata { get => p_chkProRata; set {
					if (p_chkProRata == value)
            return;

				p_chkProRata = value;
				OnPropertyChanged("chkProRata");
                OnProRataCheck_UnCheck();
        } }

        public string p_percProRata = "0";
        /// <summary>
        /// Unlike the other percentage fields, an empty value is refused before it is stored, so
        /// the field keeps its last value. Outside multi-line mode the value is stored but not
        /// spread. Above 100 it is capped like the others.
        /// </summary>
        public string percProRata { get => p_percProRata; set {
        if (string.Equals(p_percProRata, value, StringComparison.Ordinal))
            return;
            if (string.IsNullOrEmpty(value)) return;
            p_percProRata = value;
            OnPropertyChanged("percProRata");
            if (!bMultiLineMode) return;
            
            var dVal = GetDoubleValue(p_percProRata);
            if (dVal > 100)
            {
                dVal = 100;
                p_percProRata = "100";
                OnPropertyChanged("percProRata");
            }
            Apply_ProRata_OnMultiLines(dVal);
        } }
        /// <summary>
        /// The status bar totals are kept as display strings. RefreshStatusbar writes quantities as
        /// plain integers and values with N2 formatting.
        /// </summary>
        string _statusBarBuyQty = "0";
        public string StatusBarBuyQty
        {
            get { return _statusBarBuyQty; }
            set
            {
                if (string.Equals(_statusBarBuyQty, value, StringComparison.Ordinal))
                    return;

                _statusBarBuyQty = value;
                this.OnPropertyChanged("StatusBarBuyQty");
            }
        }
        string _statusBarBuyVal = "0";
        public string StatusBarBuyVal
        {
            get { return _statusBarBuyVal; }
            set
            {
                if (string.Equals(_statusBarBuyVal, value, StringComparison.Ordinal))
                    return;

                _statusBarBuyVal = value;
                this.OnPropertyChanged("StatusBarBuyVal");
            }
        }
        string _statusBarSellQty = "0";
        public string StatusBarSellQty
        {
            get { return _statusBarSellQty; }
            set
            {
                if (string.Equals(_statusBarSellQty, value, StringComparison.Ordinal))
                    return;

                _statusBarSellQty = value;
                this.OnPropertyChanged("StatusBarSellQty");
            }
        }
        string _statusBarSellVal = "0";
        public string StatusBarSellVal
        {
            get { return _statusBarSellVal; }
            set
            {
                if (string.Equals(_statusBarSellVal, value, StringComparison.Ordinal))
                    return;

                _statusBarSellVal = value;
                this.OnPropertyChanged("StatusBarSellVal");
            }
        }

        /// <summary>
        /// Maps each control's tag string to its label and edit box, so HighLight_RequiredOptional
        /// can style them by field-set index. It scans panelAlgoInput for stack panels that have no
        /// Tag and at least two children, taking child 0 as the label and child 1 as the edit box.
        /// It then adds the POV and the price and participation change controls that sit outside
        /// that panel. Dictionary.Add throws on a repeated key, so tags must be unique across all
        /// these controls.
        /// </summary>
        internal void BuildExeInputMap()
        {
            editInput = new Dictionary<string, NPEditBox>();
            exeLabel = new Dictionary<string, Label>();
            foreach (var ctrl in AlgoPluginStore.algoOrdEntry.panelAlgoInput.Children)
            {
                var groupStk = ctrl as StackPanel;
                if (groupStk == null) continue;
                if (groupStk.Children.Count < 2) continue;
                // Stack panels that carry a Tag are skipped, which keeps those groups out of the
                // required/optional styling.
                if (groupStk.Tag != null) continue;

                var label = groupStk.Children[0] as Label;
                if (label != null)
                {
                    // A label without a Tag skips the whole group, including its edit box.
                    if (label.Tag == null) continue;
                    exeLabel.Add(label.Tag.ToString(), label);
                }

                var editBox = groupStk.Children[1] as NPEditBox;
                if (editBox != null && editBox.Tag != null)
                    editInput.Add(editBox.Tag.ToString(), editBox);
            }

            exeLabel.Add(targetWin.lblInitPov.Tag.ToString(), targetWin.lblInitPov);
            exeLabel.Add(targetWin.lblMinPov.Tag.ToString(), targetWin.lblMinPov);
            exeLabel.Add(targetWin.lblMaxPov.Tag.ToString(), targetWin.lblMaxPov);
            editInput.Add(targetWin.txtInitPov.Tag.ToString(), targetWin.txtInitPov);
            editInput.Add(targetWin.txtMinPov.Tag.ToString(), targetWin.txtMinPov);
            editInput.Add(targetWin.txtMaxPov.Tag.ToString(), targetWin.txtMaxPov);

            exeLabel.Add(targetWin.lblPriceChange.Tag.ToString(), targetWin.lblPriceChange);
            exeLabel.Add(targetWin.lblPriceChange2.Tag.ToString(), targetWin.lblPriceChange2);
            exeLabel.Add(targetWin.lblModifyPartc.Tag.ToString(), targetWin.lblModifyPartc);
            exeLabel.Add(targetWin.lblModifyPartc2.Tag.ToString(), targetWin.lblModifyPartc2);

            editInput.Add(targetWin.txtPriceChangePerc.Tag.ToString(), targetWin.txtPriceChangePerc);
            editInput.Add(targetWin.txtPriceChangePerc2.Tag.ToString(), targetWin.txtPriceChangePerc2);
            editInput.Add(targetWin.txtModifyPartcPerc.Tag.ToString(), targetWin.txtModifyPartcPerc);
            editInput.Add(targetWin.txtModifyPartcPerc2.Tag.ToString(), targetWin.txtModifyPartcPerc2);

            // Loads the saved preferences as the last step. This also sets the Enter-key default
            // and the time mask on the window.
            LoadSettingsData();
        }
        private Dictionary<string, NPEditBox> editInput;
        private Dictionary<string, Label> exeLabel;
        /// <summary>
        /// Parses each control's tag as an index into the comma-separated field set. A value of "1"
        /// makes the label semibold with a star. A value of "3" puts "Optional" as the edit box
        /// placeholder. Any other value, or an index past the end, clears both. Example: with field
        /// set "0,1,3", tag 1 is starred and tag 2 shows "Optional". Index 20 drives the
        /// price-range labels and boxes; indexes 15 and 16 drive the time controls.
        /// </summary>
        internal void HighLight_RequiredOptional(string[] strFields)
        {
            if (strFields == null || (strFields != null && strFields.Length == 0)) return;

            // Highlight labels
            foreach (KeyValuePair<string, Label> keyVal in exeLabel)
            {
                var iFldIndex = GetIntValue((keyVal.Key));
                if (iFldIndex <= strFields.Length - 1 && strFields[iFldIndex] == AlgoConstant.INT_REQUIRED)
                {
                    keyVal.Value.FontWeight = FontWeights.SemiBold;
                    AlgoDataHelper.AddRemoveStar(keyVal.Value, true);
                    // A star is appended only when the content does not already end with one, so
                    // repeated highlighting never stacks stars.
                    if (!keyVal.Value.Content.ToString().EndsWith("*"))
                        keyVal.Value.Content = keyVal.Value.Content?.ToString() + "*";
                }
                else
                {
                    keyVal.Value.FontWeight = FontWeights.Normal;
                    AlgoDataHelper.AddRemoveStar(keyVal.Value, false);
                }
            }

            foreach (KeyValuePair<string, NPEditBox> keyVal in editInput)
            {
                var iFldIndex = GetIntValue((keyVal.Key));
                if (iFldIndex <= strFields.Length - 1 && strFields[iFldIndex] == AlgoConstant.INT_OPTIONAL)
                {
                    keyVal.Value.NullText = "Optional";
                }
                else
                {
                    keyVal.Value.NullText = string.Empty;
                }
            }

            if (AlgoConstant.INDX_PRICE_RANGE <= strFields.Length - 1 && strFields[AlgoConstant.INDX_PRICE_RANGE] == AlgoConstant.INT_REQUIRED)
            {
                AlgoPluginStore.algoOrdEntry.LowPriceLbl.FontWeight = FontWeights.SemiBold;
                AlgoDataHelper.AddRemoveStar(AlgoPluginStore.algoOrdEntry.LowPriceLbl, true);
                AlgoPluginStore.algoOrdEntry.highPriceLbl.FontWeight = FontWeights.SemiBold;
                AlgoDataHelper.AddRemoveStar(AlgoPluginStore.algoOrdEntry.highPriceLbl, true);
                AlgoPluginStore.algoOrdEntry.PovPLbl.FontWeight = FontWeights.SemiBold;
                AlgoDataHelper.AddRemoveStar(AlgoPluginStore.algoOrdEntry.PovPLbl, true);
            }
            else
            {
                AlgoPluginStore.algoOrdEntry.LowPriceLbl.FontWeight = FontWeights.Normal;
                AlgoDataHelper.AddRemoveStar(AlgoPluginStore.algoOrdEntry.LowPriceLbl, false);
                AlgoPluginStore.algoOrdEntry.highPriceLbl.FontWeight = FontWeights.Normal;
                AlgoDataHelper.AddRemoveStar(AlgoPluginStore.algoOrdEntry.highPriceLbl, false);
                AlgoPluginStore.algoOrdEntry.PovPLbl.FontWeight = FontWeights.Normal;
                AlgoDataHelper.AddRemoveStar(AlgoPluginStore.algoOrdEntry.PovPLbl, false);
            }

            if (AlgoConstant.INDX_PRICE_RANGE <= strFields.Length - 1 && strFields[AlgoConstant.INDX_PRICE_RANGE] == AlgoConstant.INT_OPTIONAL)
            {

                AlgoPluginStore.algoOrdEntry.txtFrmPrice1.NullText = "Optional";
                AlgoPluginStore.algoOrdEntry.txtToPrice1.NullText = "Optional";
                AlgoPluginStore.algoOrdEntry.txtPerc1.NullText = "Optional";
            }
            else
            {
                AlgoPluginStore.algoOrdEntry.txtFrmPrice1.NullText = string.Empty;
                AlgoPluginStore.algoOrdEntry.txtToPrice1.NullText = string.Empty;
                AlgoPluginStore.algoOrdEntry.txtPerc1.NullText = string.Empty;
            }

            AlgoDataHelper.HighLightTimeCtrl(strFields, AlgoConstant.INDX_START_TIME,
                AlgoPluginStore.algoOrdEntry.timeCtrlStartTime);
            AlgoDataHelper.HighLightTimeCtrl(strFields, AlgoConstant.INDX_END_TIME,
                AlgoPluginStore.algoOrdEntry.timeCtrlEndTime);
        }
        /// <summary>
        /// Reloads the saved preferences before opening the popup, so any values abandoned last
        /// time are discarded. Focus moves to the venue combo after a 100 ms delay rather than
        /// immediately.
        /// </summary>
        private void ShowPrefs()
        {
            LoadSettingsData();
            AlgoPluginStore.algoOrdEntry.popupPref.IsOpen = true;
            AlgoDataHelper.ExecuteWithDelay(100,
                    new Action(() => {
                        AlgoPluginStore.algoOrdEntry.defExeVenCombo.Focus();
                    }));
        }
        /// <summary>
        /// Reads each preference from the host's settings, with a default used when it is absent.
        /// Setting bIsAutoResize here also applies the window layout through its setter. The pause
        /// offset text is parsed into lPauseQtyOffSet.
        /// </summary>
        public void LoadSettingsData()
        {
            prefStartTime = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_STARTIME, "00:00:00");
            prefEndTime = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_ENDTIME, "00:05:00");
            prefPauseQty = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_PAUSEOFF, "0");
            lPauseQtyOffSet = GetLongValue(prefPauseQty);
            selDefExeVenue = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_VENUE, "ANY");
            selDefAlgoVar = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_VARIN, string.Empty);
            bIsAutoResize = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_AUTOSIZE, true);
            bPercOnTotQty = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_PERC_ON_TOTQTY, false);
            bShowQtyInPerc = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_PERCQTY, false);
            bShowSliceQtyInPerc = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_PERC_S_QTY, false);
            bShowPausePriceInPerc = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_DEF_PERC_PAUSEPRC, true);
            bShowStsBar = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_SHOW_STS, true);
            bSubmitOnEnter = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_ENTR_PLACE, true);
            targetWin.btnPlaceAlgo.IsDefault = bSubmitOnEnter;
            bIs24HForm = AlgoPluginStore.uftactions.NPlug_GetSettings(AlgoConstant.PREF_TIME_FORM, false);
            defTimeMask = bIs24HForm ? "HH:mm:ss" : "hh:mm:ss:tt";
        }
        /// <summary>
        /// Empty times become 00:00:00. An invalid time shows a toast and returns with the popup
        /// still open. Both checks run before the first save, so nothing is saved in that case. On
        /// success every preference is saved, the offset, Enter-key default and time mask are
        /// updated, and the popup closes.
        /// </summary>
        private void ApplySettings()
        {
            if (string.IsNullOrEmpty(prefStartTime))
                prefStartTime = "00:00:00";

            if (string.IsNullOrEmpty(prefEndTime))
                prefEndTime = "00:00:00";

            if (!AlgoDataHelper.IsValidTime(prefStartTime, "hh:mm:ss"))
            {
                AlgoPluginStore.uftactions.ShowToastMessage("Please Enter Valid StartTime Offset \n(hh:mm:ss)", (int)LogMsgType.Error, false);
                return;
            }

            if (!AlgoDataHelper.IsValidTime(prefEndTime, "hh:mm:ss"))
            {
                AlgoPluginStore.uftactions.ShowToastMessage("Please Enter Valid EndTime Offset \n(hh:mm:ss)", (int)LogMsgType.Error, false);
                return;
            }

            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_STARTIME, prefStartTime, "00:00:00");
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_ENDTIME, prefEndTime, "00:05:00");
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_DEF_VENUE, selDefExeVenue, "ANY");
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_DEF_VARIN, selDefAlgoVar, string.Empty);
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_DEF_AUTOSIZE, bIsAutoResize, true);
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_DEF_PERC_ON_TOTQTY, bPercOnTotQty, false);
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_DEF_PERCQTY, bShowQtyInPerc, false);
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_DEF_PERC_S_QTY, bShowSliceQtyInPerc, false);
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_DEF_PERC_PAUSEPRC, bShowPausePriceInPerc, true);
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_SHOW_STS, bShowStsBar, true);
            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_ENTR_PLACE, bSubmitOnEnter, true);
            targetWin.btnPlaceAlgo.IsDefault = bSubmitOnEnter;

            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_PAUSEOFF, prefPauseQty, "0");
            lPauseQtyOffSet = GetLongValue(prefPauseQty);

            AlgoPluginStore.uftactions.NPlug_SaveSettings(AlgoConstant.PREF_TIME_FORM, bIs24HForm, false);
            defTimeMask = bIs24HForm ? "HH:mm:ss" : "hh:mm:ss:tt";
            targetWin.popupPref.IsOpen = false;
        }

        /// <summary>
        /// Works only while the toggle is visible. ReloadAlgoNames shows it only when extern algos
        /// have loaded.
        /// </summary>
        private void ToggleIntExtAlgo()
        {
            if (ShowExtToggle != Visibility.Visible)
                return;

            bMyAlgo = !bMyAlgo;
        }
        Visibility _ShowExtToggle = Visibility.Collapsed;
        public Visibility ShowExtToggle
        {
            get { return _ShowExtToggle; }
            set
            {
                if (_ShowExtToggle == value)
                    return;

                _ShowExtToggle = value;
                this.OnPropertyChanged("ShowExtToggle");
            }
        }
        /// <summary>
        /// Flips one of four nullable direction flags on algoInfo. Through ToggleState a null flag
        /// becomes true. Any other key does nothing.
        /// </summary>
        private void UpDownBtnStateChange(string strFrom)
        {
            if (algoInfo == null)
                return;
            
            if (strFrom == "P1")
            {
                algoInfo.PriceUpDown= ToggleState(algoInfo.PriceUpDown);
            }
            else if (strFrom == "P2")
            {
                algoInfo.PriceUpDown2 = ToggleState(algoInfo.PriceUpDown2);
            }
            else if (strFrom == "M1")
            {
                algoInfo.ModifyUpDown = ToggleState(algoInfo.ModifyUpDown);
            }
            else if(strFrom=="M2")
            {
                algoInfo.ModifyUpDown2 = ToggleState(algoInfo.ModifyUpDown2);
            }
        }

        private void IndexUpDown()
        {
            if (algoInfo == null)
                return;
            algoInfo.IndexUpDown = ToggleState(algoInfo.IndexUpDown);
        }

        /// <summary>
        /// Maps null to true, true to false and false to true. A flag that was never set therefore
        /// becomes true on the first press.
        /// </summary>
        private  bool ToggleState(bool? curState)
        {
            if (!curState.HasValue)
                return true;

            if (curState==true)
                return false;
            return true;
        }


        bool _b_EnableMod = true;
        /// <summary>
        /// Checked first by DefaultbtnClick. When false, as in DISPLAY mode, the place command does
        /// nothing.
        /// </summary>
        public bool b_EnableMod { get => _b_EnableMod; set {
					if (_b_EnableMod == value)
            return;

				_b_EnableMod = value;
				OnPropertyChanged("b_EnableMod");
        } }
        bool _EnblMyAlgoTogl = true;
        /// <summary>
        /// On only in CREATEALGO and PLACEALGO. The algo source therefore cannot be switched while
        /// modifying, viewing or submitting an existing algo.
        /// </summary>
        public bool EnblMyAlgoTogl { get => _EnblMyAlgoTogl; set {
					if (_EnblMyAlgoTogl == value)
            return;

				_EnblMyAlgoTogl = value;
				OnPropertyChanged("EnblMyAlgoTogl");
        } }
        string _placeBtnTxt = "Place Algo";
        public string placeBtnTxt { get => _placeBtnTxt; set {
					if (string.Equals(_placeBtnTxt, value, StringComparison.Ordinal))
            return;

				_placeBtnTxt = value;
				OnPropertyChanged("placeBtnTxt");
        } }
        bool _ShowEnvParams = true;
        public bool bShowEnvParams { get => _ShowEnvParams; set {
					if (_ShowEnvParams == value)
            return;

				_ShowEnvParams = value;
				OnPropertyChanged("bShowEnvParams");
        } }
        /// <summary>
        /// Copies the given line's inputs into every other line through AlgoItemData.Copy, passing
        /// the copy options held on this model. Pro-rata counts as on only when its panel is
        /// visible and checked. Nothing is copied without an algo name, outside multi-line mode,
        /// with no lines, or with a null source.
        /// </summary>
        private void CopyExeParamInputToAll(AlgoItemData itemData)
        {
            if (string.IsNullOrEmpty(selectedAlgoName))
                return;

            if (!bMultiLineMode)
                return;

            if (multiLineItems.Count == 0)
                return;

            if (itemData == null)
                return;

            var bProRata = false;
            if (AlgoPluginStore.algoOrdEntry.panelProRata.Visibility == Visibility.Visible && chkProRata)
                bProRata = true;

            foreach (var itm in multiLineItems)
            {
                // A reference comparison skips the source line itself.
                if (itm != itemData)
                    itm.Copy(itemData, bCopyAlgoVar, bProRata, bSameScripAndTrans, bShowSliceQtyInPerc, lPauseQtyOffSet, bShowPausePriceInPerc);
            }
        }

        /// <summary>
        /// Handles choosing MULTI as the execution venue. The venue is first set back to ANY. Then,
        /// in CREATEALGO or PLACEALGO, the eligible lines are gathered and, after confirmation,
        /// handed to AlgoMultiSplitter shown as a modal dialog. A line is eligible when its
        /// exchange is ANY, it is not an UnderLine, its basket id is neither empty nor 0, and it
        /// has not been split already.
        /// </summary>
        public void OnExeVenueMultiSelected()
        {
            if (algoInfo != null)
                algoInfo.selectedExeVenue = "ANY";

            if (algoEntryMode != AlgoEntryMode.CREATEALGO && algoEntryMode != AlgoEntryMode.PLACEALGO)
                return;

            var eligBLUList = new List<AlgoItemData>();
            foreach (var itm in multiLineItems)
            {
                if ((itm.curBluInfo.Exchange == "ANY" && itm.curBluInfo.bluType != BluType.UnderLine)
                &&
                (!string.IsNullOrEmpty(itm.curBluInfo.BasketId)
                && itm.curBluInfo.BasketId != "0" && !itm.bSplitDone))
                {
                    eligBLUList.Add(itm);
                }
            }
            if (eligBLUList.Count == 0)
            {
                AlgoPluginStore.uftactions.ShowMessageBox(targetWin, "Error",
                            "No Eligible Basket/Lines found to Split", IconType.Warning);
                return;
            }
            var sMsg = "Confirm Split of EXCH:ANY BLU into ANY/NSE/BSE Lines or UnderLines";
            var nStart = AlgoPluginStore.uftactions.ShowMessageBoxDailog(targetWin, "Confirmation", sMsg,
                    MsgBoxButtons.YesNo);
            // Any result other than the OK value cancels the split.
            if (nStart != (int)MessageBoxResult.OK)
            {
                return;
            }

            var bluSplitter = new AlgoMultiSplitter()
            {
                Owner = targetWin
            };
            bluSplitter.LoadBluToSplit(eligBLUList);
            bluSplitter.ShowDialog();
            // Runs only after the modal dialog has closed.
            targetWin.PercQtyTxt.Text = string.Empty;
        }

        /// <summary>
        /// Runs only after confirmation. It drops the algo selection and the store's two algo maps,
        /// then reloads extern algos to decide whether the toggle is shown. When none load it falls
        /// back to store algos. Finally it resets algoInfo and the fields and asks the store to
        /// fetch all algos again.
        /// </summary>
        private void ReloadAlgoNames()
        {
            var sMsg = "Do you want to Refresh Algo OrderEntry ?";
            var nStart = AlgoPluginStore.uftactions.ShowMessageBoxDailog(targetWin, "Confirmation", sMsg,
                    MsgBoxButtons.YesNo);
            if (nStart != (int)MessageBoxResult.OK)
                {
                    return;
                }

            selectedAlgoName = string.Empty;

            AlgoPluginStore.algoOrdEntry.comboAlgoNames.SelectedIndex = -1;
            srcAlgoName.Clear();
            AlgoPluginStore.ClearTanAlgoMap();
            AlgoPluginStore.ClearTeaAlgoMap();

            algoExtParams.Clear();

            var extAlgoAvail = AlgoPluginStore.algoHndl.LoadExtAlgos();
            if (extAlgoAvail)
                ShowExtToggle = Visibility.Visible;
            else
            {
                ShowExtToggle = Visibility.Collapsed;
                // Leaving extern mode goes through the bMyAlgo setter, which refills srcAlgoName
                // from the store's algo names.
                if (bMyAlgo)
                    bMyAlgo = false;
            }

            algoInfo.Reset(false);
            ShowAllFields();

            AlgoPluginStore.GetAllAlgo();
        }

        /// <summary>
        /// Resets the item first. When the executor's algo has a definition, its field set is split
        /// on commas, and the controls are refreshed only if bRefreshCtrl. Then the executor's
        /// values are copied into the item according to the mode, scrip and field set. A null
        /// executor leaves the item reset. A definition with an empty field set returns before
        /// copying, but a missing definition still copies, with a null field set.
        /// </summary>
        private void LoadSelectedAlgo(AlgoExecutor executorData, AlgoItemData itemData, ScripData scripData = null, bool bRefreshCtrl = true)
        {
            string[] strFields = null;
            itemData.Reset(false);
            if (executorData == null) return;
            var algoDef = AlgoPluginStore.GetAlgoDefinition_AnyVar(executorData.AlgoName);
            if (algoDef != null)
            {
                var strFieldSet = algoDef.FieldSet;
                if (string.IsNullOrEmpty(strFieldSet)) return;
                strFields = strFieldSet.Split(',');
                if (bRefreshCtrl)
                    ShowHideOptionalExeSettings(strFields);
            }

            AlgoDataHelper.CopyExeProtoItemData(executorData, ref itemData, algoEntryMode, scripData, strFields);
        }

        /// <summary>
        /// Same as the overload above but with the definition passed in. Here a missing definition,
        /// missing executor data or empty field set all return before copying, leaving the item
        /// reset.
        /// </summary>
        private void LoadSelectedAlgo(AlgoDefinition algoDef, AlgoItemData itemData, ScripData scripData = null, bool bRefreshCtrl = true)
        {
            itemData.Reset(false);
            if (algoDef==null || algoDef.ExecutorData == null) return;
            var strFieldSet = algoDef.FieldSet;
            if (string.IsNullOrEmpty(strFieldSet)) return;
            var strFields = strFieldSet.Split(',');
            if (bRefreshCtrl)
                ShowHideOptionalExeSettings(strFields);

            AlgoDataHelper.CopyExeProtoItemData(algoDef.ExecutorData, ref itemData, algoEntryMode, scripData, strFields);
        }
        
        /// <summary>
        /// Applies a field set to the window. It styles required and optional labels, then shows or
        /// hides each input by its field-set index. The inputs at indexes 42, 13, 14, 9, 43, 10, 44
        /// and 45 to 48 live in gridIS. That grid is shown only when at least one of them is shown.
        /// </summary>
        private void ShowHideOptionalExeSettings(string[] strFields)
        {
            if (strFields == null || (strFields != null && strFields.Length == 0)) return;
            var targetWin = AlgoPluginStore.algoOrdEntry;
            HighLight_RequiredOptional(strFields);

            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MAXORD_QTY, targetWin.txtMaxOrdQty);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_BLOCK_ORD_QTY, targetWin.txtBlockOrdQty);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_SLICEORD_QTY, targetWin.txtSliceOrdQty);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_PAUSEORD_QTY, targetWin.txtPauseOrdQty);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_PAUSE_PRICE, targetWin.txtPausePrice);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_LIQUID_QTY, targetWin.txtLiqQty);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_OFFSET_QTY, targetWin.txtOffsetQty);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MAX_BLOCK_ORD_QTY, targetWin.txtMaxBlockOrdQty);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MAX_ORD_VAL, targetWin.txtMaxOrdValue);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_BASE_PRICE, targetWin.txtBasePrice);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_EXPOSR_PRICE, targetWin.txtExposrPrice);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_GID_PRICE1, targetWin.txtGetItDonePrice);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_GID_PRICE2, targetWin.txtGetItDonePrice2);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_PRICE_SPREAD, targetWin.txtPriceSpread);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_TRIG_PRICE, targetWin.txtTrigPrice);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_INDEX_NAME, targetWin.comboIndexName);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_INDEX_PRICE, targetWin.txtIndxPrice);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_DISC_PERC, targetWin.txtDiscQtyPerc);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_ARIVL_PERC, targetWin.txtArrivalPricePerc);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_POV_PERC, targetWin.txtPovPerc);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MAXPOV_PERC, targetWin.txtMaxPovPerc);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MINPOV_PERC, targetWin.txtMinPovPerc);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MAXPOV_PRICE, targetWin.txtMaxPovPrice);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MAX_POV1, targetWin.txtMaxPovPerc1);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_THRESHOLD_PERC, targetWin.txtThresholdPerc);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_GID_PERC, targetWin.txtGetItDonePricePartcPerc);

            // The integer results of ShowHideParam are summed, and a total above zero is what
            // makes gridIS visible.
            var grpISCount = 0;
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_INIT_POV, targetWin.txtInitPov);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MAX_POV, targetWin.txtMaxPov);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MIN_POV, targetWin.txtMinPov);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MODIFYPARTC_PERC, targetWin.txtModifyPartcPerc);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MODIFYPARTC_PERC2, targetWin.txtModifyPartcPerc2);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_PRICECHANGE_PERC, targetWin.txtPriceChangePerc);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_PRICECHANGE_PERC2, targetWin.txtPriceChangePerc2);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_PRICE_DIR, targetWin.priceDir);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_PRICE_DIR2, targetWin.priceDir2);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MODPRICE_DIR, targetWin.ModifyDir);
            grpISCount += AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MODPRICE_DIR2, targetWin.ModifyDir2);

            targetWin.gridIS.Visibility = grpISCount > 0 ? Visibility.Visible : Visibility.Collapsed;

            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_START_TIME, targetWin.timeCtrlStartTime);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_END_TIME, targetWin.timeCtrlEndTime);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_DISTRIBUTION, targetWin.txtDistribution);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MKT_TYPE, targetWin.comboMktType);
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_PRICE_RANGE, targetWin.gridPriceRange);
            
            AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_PRO_RATA, targetWin.panelProRata);
            // Pro-rata is hidden in MODIFY and DISPLAY whatever the field set says, so those modes
            // never spread POV.
            if (algoEntryMode == AlgoEntryMode.MODIFY || algoEntryMode == AlgoEntryMode.DISPLAY)
                targetWin.panelProRata.Visibility = Visibility.Collapsed;
            
            if (bMultiLineMode && targetWin.panelProRata.Visibility == Visibility.Visible)
            {
                // In multi-line mode the check box starts unchecked when index 37 is optional and
                // checked otherwise. OnProRataCheck_UnCheck is called directly because the setter
                // does nothing when the value is unchanged.
                chkProRata = AlgoDataHelper.IsOptionalField(strFields, AlgoConstant.INDX_PRO_RATA) ? false : true;
                OnProRataCheck_UnCheck();
            }

            // The grid's pause price column follows the pause price box: visible and editable when
            // the box is shown, hidden and read-only when it is not.
            if (targetWin.txtPausePrice.Visibility == Visibility.Visible)
            {
                AlgoPluginStore.algoOrdEntry.dgColPausePrice.Visible = true;
                AlgoPluginStore.algoOrdEntry.dgColPausePrice.ReadOnly = false;
            }
            else
            {
                AlgoPluginStore.algoOrdEntry.dgColPausePrice.Visible = false;
                AlgoPluginStore.algoOrdEntry.dgColPausePrice.ReadOnly = true;
            }

        }

        /// <summary>
        /// With bAll it exports a template for every algo. Otherwise it exports one for the
        /// selected algo, and warns when no algo is selected.
        /// </summary>
        private void ExportAlgoDef(bool bAll=false)
        {
            if (bAll)
            {
                AlgoDataHelper.CreateAlgoDefTemplate();
                return;
            }
            
                if (string.IsNullOrEmpty(selectedAlgoName))
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Select Algo to create Template",
                        IconType.Warning);
                    return;
                }
                AlgoDataHelper.CreateAlgoDefTemplate(selectedAlgoName);

        }

        /// <summary>
        /// Needs both an algo and a variant. The local algoInfo holds a definition and hides the
        /// property of the same name. When the definition is not loaded, a request is sent, but the
        /// window opens anyway with the null definition.
        /// </summary>
        private void ShowChildParams()
        {
            var strAlgoVar = targetWin.comboExeType.SelectedItem?.ToString();
            if (string.IsNullOrEmpty(selectedAlgoName) || string.IsNullOrEmpty(strAlgoVar))
                return;
            var algoInfo = AlgoPluginStore.GetAlgoDefinition(selectedAlgoName, strAlgoVar);
            if (algoInfo == null)
                AlgoRequestHndler.GetAlgoInfo(selectedAlgoName, strAlgoVar);

            // The parameters window is created once and then reused from the store.
            if (AlgoPluginStore.algoDefParams == null)
                AlgoPluginStore.algoDefParams = new ViewDefParams();
            AlgoPluginStore.uftactions.InvokeWindow(AlgoPluginStore.algoDefParams, false, selectedAlgoName, strAlgoVar, algoInfo);
        }

        private void ShowEnvParams()
        {
            bShowEnvParams = !bShowEnvParams;
        }

        /// <summary>
        /// Works only while the distribution input is visible and filled. It uses the selected
        /// line, or the first line when none is selected. Any visible distribution window is closed
        /// and its parameters reset before data is requested. The request is live except in DISPLAY
        /// and MODIFY.
        /// </summary>
        private void ViewDistribution()
        {
            if (targetWin.txtDistribution.Visibility != Visibility.Visible)
                return;

            if (algoInfo == null || string.IsNullOrWhiteSpace(algoInfo.Distribution))
            {
                targetWin.txtDistribution.Focus();
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Select Distribution", IconType.Warning);
                return;
            }

            bool bLive = algoEntryMode == AlgoEntryMode.DISPLAY || algoEntryMode == AlgoEntryMode.MODIFY ? false : true;
            AlgoItemData itemData = selectedMLineItem;
            if (itemData == null && multiLineItems.Count > 0)
                itemData = multiLineItems[0];
            if (itemData == null)
                return;

            if (AlgoPluginStore.distributionWin == null)
                AlgoPluginStore.distributionWin = new DistributionWin();

            if (AlgoPluginStore.distributionWin.IsVisible)
                AlgoPluginStore.distributionWin.Close();

            AlgoPluginStore.distributionWin.ResetParams();
                AlgoRequestHndler.GetDistributionInfo(bLive, itemData);
        }
        /// <summary>
        /// Returns the window to an empty CREATEALGO single-item state. algoInfo points back at
        /// defAlgoInfo and is reset; the lists, watchers and selection are cleared; the percentage
        /// fields and status bar return to their defaults. Both load methods call this first, so
        /// any state they set must come after it. Nothing happens before the host actions object is
        /// available.
        /// </summary>
        public void ResetAlgoOrderEntry()
        {
            if (AlgoPluginStore.uftactions == null) return;

            algoInfo = defAlgoInfo;
            algoInfo.Reset();
            algoExtParams.Clear();
            AlgoPluginStore.algoOrdEntry.comboAlgoNames.SelectedIndex = -1;
            AlgoPluginStore.algoOrdEntry.popupPref.IsOpen = false;
            selectedAlgoName = string.Empty;
            curBluInfo = null;
            orderInfo.Clear();
            AlgoDataHelper.ClearWatchers();
            multiLineItems.Clear();
            algoEntryMode = AlgoEntryMode.CREATEALGO;
            bMultiLineMode = false;

            loadedAlgoStatus = null;
            b_EnableMod = true;
            ShowUsrSel = false;
            bSameScripAndTrans = true;
            EnblMyAlgoTogl = true;


            if (srcPriceType.Count > 0)
            {
                algoInfo.selectedOrdType = srcPriceType[0];
            }

            AlgoPluginStore.algoOrdEntry.panelAlgoStatus.Visibility = Visibility.Collapsed;
            targetWin.chkShowEnv.Visibility = Visibility.Collapsed;
            ShowAllFields();
            // The online user list is fetched again on every reset.
            srcUsers = AlgoPluginStore.uftactions.GetOnlineUsers();
            ResetPercFields(false);
            ClearStatusbar();
        }

        /// <summary>
        /// Each field is set to one value and then to its final value. The final assignment is
        /// therefore always a change, and its setter runs. Example: percQtyIn goes to "0", which
        /// ApplyPercQtyOnMultiLines ignores, and then back to "100", which applies 100% to every
        /// line. Passing bFrmAlgoChange true leaves the quantity percentage as it is.
        /// </summary>
        public void ResetPercFields(bool bFrmAlgoChange=false)
        {
            // The text box is written directly as well as through the property.
            // Apply_ProRata_OnMultiLines ignores the value 0.
            AlgoPluginStore.algoOrdEntry.proRataTxt.Text = percProRata = "0";
            if (!bFrmAlgoChange)
            {
                percQtyIn = "0";
                percQtyIn = "100"; 
            }
            percSliceQty = "0";
            percSliceQty = "";
            percPausePrice = "0";
            percPausePrice = "";
        }
        /// <summary>
        /// Applies a definition that has just become available, but only while store algos are in
        /// use and it matches the selected display name and current variant. Single mode reloads
        /// algoInfo. Multi-line mode reloads every line but refreshes the controls only for the
        /// first. While bDisableAlgoLoad is set, multi-line mode does nothing, so a load in
        /// progress keeps each line's own values.
        /// </summary>
        public void RefreshLoadedAlgo(AlgoDefinition algoDef)
        {
            if(algoDef == null) return;

            if (bMyAlgo)
                return;

            if (algoDef.AlgoName == AlgoPluginStore.GetActualAlgoName(selectedAlgoName, algoInfo?.selectedExeType))
            {
                if (!bMultiLineMode)
                {
                    algoInfo.SetExeType(algoDef.AlgoVariant);
                    LoadSelectedAlgo(algoDef, algoInfo, algoInfo.curBluInfo?.scripInfo);
                }
                else
                {
                    if (bDisableAlgoLoad)
                        return;

                    var bIsFirstLine = true;
                    foreach (var itm in multiLineItems)
                    {
                        itm.SetExeType(algoDef.AlgoVariant);
                        LoadSelectedAlgo(algoDef, itm, itm.curBluInfo?.scripInfo, bIsFirstLine);
                        bIsFirstLine = false;
                    }
                }

                if (algoEntryMode is AlgoEntryMode.CREATEALGO or AlgoEntryMode.PLACEALGO)
                    RecalPauseQty();
            }
        }

        /// <summary>
        /// Calls ShowControl with false on every input that ShowHideOptionalExeSettings later
        /// controls by field-set index. Every field therefore starts from the same state whenever
        /// the algo is cleared or reset.
        /// </summary>
        private void ShowAllFields()
        {
            var targetWin = AlgoPluginStore.algoOrdEntry;
            AlgoDataHelper.ShowControl(targetWin.txtMaxOrdQty, false);
            AlgoDataHelper.ShowControl(targetWin.txtSliceOrdQty, false);
            AlgoDataHelper.ShowControl(targetWin.txtPauseOrdQty, false);
            AlgoDataHelper.ShowControl(targetWin.txtPausePrice, false);
            AlgoDataHelper.ShowControl(targetWin.txtLiqQty, false);
            AlgoDataHelper.ShowControl(targetWin.txtOffsetQty, false);
            AlgoDataHelper.ShowControl(targetWin.txtBlockOrdQty, false);
            AlgoDataHelper.ShowControl(targetWin.txtMaxBlockOrdQty, false);
            AlgoDataHelper.ShowControl(targetWin.txtMaxOrdValue, false);
            AlgoDataHelper.ShowControl(targetWin.txtBasePrice, false);
            AlgoDataHelper.ShowControl(targetWin.txtExposrPrice, false);
            AlgoDataHelper.ShowControl(targetWin.txtGetItDonePrice, false);
            AlgoDataHelper.ShowControl(targetWin.txtGetItDonePrice2, false);
            AlgoDataHelper.ShowControl(targetWin.txtPriceSpread, false);
            AlgoDataHelper.ShowControl(targetWin.txtTrigPrice, false);
            AlgoDataHelper.ShowControl(targetWin.comboIndexName, false);
            AlgoDataHelper.ShowControl(targetWin.txtIndxPrice, false);
            AlgoDataHelper.ShowControl(targetWin.txtDiscQtyPerc, false);
            AlgoDataHelper.ShowControl(targetWin.txtArrivalPricePerc, false);
            AlgoDataHelper.ShowControl(targetWin.txtPovPerc, false);
            AlgoDataHelper.ShowControl(targetWin.txtMaxPovPerc, false);
            AlgoDataHelper.ShowControl(targetWin.txtMinPovPerc, false);
            AlgoDataHelper.ShowControl(targetWin.txtMaxPovPrice, false);
            AlgoDataHelper.ShowControl(targetWin.txtMaxPovPerc1, false);
            AlgoDataHelper.ShowControl(targetWin.txtThresholdPerc, false);
            AlgoDataHelper.ShowControl(targetWin.txtGetItDonePricePartcPerc, false);

            AlgoDataHelper.ShowControl(targetWin.txtInitPov, false);
            AlgoDataHelper.ShowControl(targetWin.txtMaxPov, false);
            AlgoDataHelper.ShowControl(targetWin.txtMinPov, false);
            AlgoDataHelper.ShowControl(targetWin.txtModifyPartcPerc, false);
            AlgoDataHelper.ShowControl(targetWin.txtModifyPartcPerc2, false);
            AlgoDataHelper.ShowControl(targetWin.txtPriceChangePerc, false);
            AlgoDataHelper.ShowControl(targetWin.txtPriceChangePerc2, false);

            AlgoDataHelper.ShowControl(targetWin.timeCtrlStartTime, false);
            AlgoDataHelper.ShowControl(targetWin.timeCtrlEndTime, false);
            AlgoDataHelper.ShowControl(targetWin.txtDistribution, false);
            AlgoDataHelper.ShowControl(targetWin.comboMktType, false);
            AlgoDataHelper.ShowControl(targetWin.gridPriceRange, false);
            AlgoDataHelper.ShowControl(targetWin.gridIS, false);
        }

        /// <summary>
        /// Single mode makes the grid's quantity, soft price and pause price columns read-only, so
        /// values are edited in the panel. Multi-line mode allows editing in the grid. Focus moves
        /// to the algo combo after 150 ms.
        /// </summary>
        public void SetSingleOrMultiMode(bool bIsSingle)
        {
            AlgoDataHelper.ExecuteWithDelay(150,
                        new Action(() => {
                            AlgoPluginStore.algoOrdEntry.comboAlgoNames.Focus();
                        }));

            if (bIsSingle)
            {
                bMultiLineMode = false;
                AlgoPluginStore.algoOrdEntry.dgColOrdQty.ReadOnly = true;
                AlgoPluginStore.algoOrdEntry.dgColSoftPrice.ReadOnly = true;
                AlgoPluginStore.algoOrdEntry.dgColPausePrice.ReadOnly = true;
            }
            else
            {
                bMultiLineMode = true;
                AlgoPluginStore.algoOrdEntry.dgColOrdQty.ReadOnly = false;
                AlgoPluginStore.algoOrdEntry.dgColSoftPrice.ReadOnly = false;
                AlgoPluginStore.algoOrdEntry.dgColPausePrice.ReadOnly = false;
            }
        }

        /// <summary>
        /// Requires the AR_PLUGS_ALGOEDIT role. The order-entry window is minimized and the editor
        /// is added as a document. When a store algo is selected, the editor opens in modify mode
        /// for that algo and variant.
        /// </summary>
        private void OpenAlgoEditor()
        {
            if (!AlgoPluginStore.uftactions.IsRoleEnabled(AlgoConstant.PLUGIN_EDIT_ROLE))
                return;

            if (AlgoPluginStore.algoOrdEntry.IsVisible)
                AlgoPluginStore.algoOrdEntry.WindowState = WindowState.Minimized;

            AlgoPluginStore.algoEditor.vModel.InitializeAlgoOptionList();
            if (!string.IsNullOrEmpty(selectedAlgoName) && !bMyAlgo)
            {
                AlgoPluginStore.algoEditor.vModel.bModAlgo = true;
                AlgoPluginStore.algoEditor.vModel.selectedAlgo = selectedAlgoName;
                AlgoPluginStore.algoEditor.vModel.selectedAlgoMode = algoInfo?.selectedExeType;
            }
            AlgoPluginStore.uftactions.AddToDocumentGroup(AlgoPluginStore.algoEditor, "AlgoEditor");
        }


        /// <summary>
        /// Gives the quantity boxes the scrip's lot size and the price boxes its tick size. Maximum
        /// order value is a value rather than a quantity, so it gets null. Negative prices are then
        /// allowed only for OptionType DS.
        /// </summary>
        private void SetLotTickSize(ScripData scripData)
        {
            var targetWin = AlgoPluginStore.algoOrdEntry;
            targetWin.QtyTxt.SetLotQty(scripData);
            targetWin.txtMaxOrdQty.SetLotQty(scripData);
            targetWin.txtSliceOrdQty.SetLotQty(scripData);
            targetWin.txtPauseOrdQty.SetLotQty(scripData);
            targetWin.txtLiqQty.SetLotQty(scripData);
            targetWin.txtOffsetQty.SetLotQty(scripData);
            targetWin.txtBlockOrdQty.SetLotQty(scripData);
            targetWin.txtMaxBlockOrdQty.SetLotQty(scripData);
            targetWin.txtMaxOrdValue.SetLotQty(null);

            targetWin.txtSoftLimit.SetTickSize(scripData);
            targetWin.txtBasePrice.SetTickSize(scripData);
            targetWin.txtExposrPrice.SetTickSize(scripData);
            targetWin.txtMaxPovPrice.SetTickSize(scripData);
            targetWin.txtPausePrice.SetTickSize(scripData);
            targetWin.txtGetItDonePrice.SetTickSize(scripData);
            targetWin.txtGetItDonePrice2.SetTickSize(scripData);
            targetWin.txtPriceSpread.SetTickSize(scripData);
            targetWin.txtTrigPrice.SetTickSize(scripData);

            targetWin.txtFrmPrice1.SetTickSize(scripData);
            targetWin.txtToPrice1.SetTickSize(scripData);
            targetWin.txtFrmPrice2.SetTickSize(scripData);
            targetWin.txtToPrice2.SetTickSize(scripData);
            targetWin.txtFrmPrice3.SetTickSize(scripData);
            targetWin.txtToPrice3.SetTickSize(scripData);

            bool bAllowNeg = false;
            if (scripData!=null && scripData.OptionType == "DS")
                bAllowNeg = true;
            AllowNegPrice(bAllowNeg);
        }

        /// <summary>
        /// Price spread and index price never accept negatives, whatever the scrip.
        /// </summary>
        internal void AllowNegPrice(bool bAllowNeg)
        {
            var targetWin = AlgoPluginStore.algoOrdEntry;
            targetWin.txtSoftLimit.AllowNegative = bAllowNeg;
            targetWin.txtBasePrice.AllowNegative = bAllowNeg;
            targetWin.txtExposrPrice.AllowNegative = bAllowNeg;
            targetWin.txtGetItDonePrice.AllowNegative = bAllowNeg;
            targetWin.txtGetItDonePrice2.AllowNegative = bAllowNeg;
            targetWin.txtPriceSpread.AllowNegative = false;
            targetWin.txtIndxPrice.AllowNegative = false;
            targetWin.txtTrigPrice.AllowNegative = bAllowNeg;

            targetWin.txtFrmPrice1.AllowNegative = bAllowNeg;
            targetWin.txtToPrice1.AllowNegative = bAllowNeg;
            targetWin.txtFrmPrice2.AllowNegative = bAllowNeg;
            targetWin.txtToPrice2.AllowNegative = bAllowNeg;
            targetWin.txtFrmPrice3.AllowNegative = bAllowNeg;
            targetWin.txtToPrice3.AllowNegative = bAllowNeg;
            targetWin.txtMaxPovPrice.AllowNegative = bAllowNeg;
            targetWin.txtPausePrice.AllowNegative = bAllowNeg;
        }

        /// <summary>
        /// Returns true when all lines with scrip info share one transaction type and one
        /// instrument. For cash segments the unique keys must match; otherwise exchange and trading
        /// symbol must match. The first line with scrip info sets the reference, and lines without
        /// scrip info are skipped. Single mode or an empty list counts as the same. Example: two
        /// BUY lines on one derivative symbol and exchange pass; a BUY and a SELL fail.
        /// </summary>
        private bool multi_IsSameScripsAndTransType()
        {
            if (!bMultiLineMode || multiLineItems.Count == 0)
                return true;

            string transType = string.Empty;
            string exchSeg = string.Empty;
            string strUniqueKey = string.Empty;  // Only for Cash
            string strTrSymbol = string.Empty;  // NSE/BSE F&O - Same Symbol - Diff Expiry OR Exch = "ANY"
            foreach (var itm in multiLineItems)
            {
                if (itm == null) continue;
                if (itm.curBluInfo.scripInfo == null) continue;

                if (string.IsNullOrEmpty(transType))
                {
                    transType = itm.curBluInfo.TransType;
                    exchSeg = itm.curBluInfo.Exchange;
                    strUniqueKey = itm.curBluInfo.scripInfo.UniqueKey;
                    strTrSymbol = itm.curBluInfo.scripInfo.TradingSymbol;
                }
                else
                {
                    // Check for Transaction Type
                    if (transType != itm.curBluInfo.TransType)
                        return false;

                    // Check for CashSegment need Unique key
                    if (AlgoDataHelper.IsCashSeg(exchSeg) && (AlgoDataHelper.IsCashSeg(itm.curBluInfo.Exchange)))
                    {
                        // When both sides are cash, only the unique keys are compared, and a
                        // reference with no key fails.
                        if (string.IsNullOrEmpty(strUniqueKey))
                            return false;
                        if (strUniqueKey != itm.curBluInfo.scripInfo.UniqueKey)
                            return false;

                        continue;
                    }

                    // For DERV or ANY- Same Tradingsybl Diff Expiry
                    if (exchSeg != itm.curBluInfo.Exchange)
                        return false;

                    if (strTrSymbol != itm.curBluInfo.scripInfo.TradingSymbol)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Entry point for a single BLU. It resets, sets mode, type and BLU, sizes the inputs to
        /// the scrip and copies the BLU into algoInfo. In DISPLAY mode it also requests the
        /// execution status. A store algo is selected by its display name and its variant set. The
        /// executor's values load after 300 ms if the definition is loaded, or 900 ms if not.
        /// Extern parameters load after 300 ms. Finally algoInfo becomes the only grid line.
        /// </summary>
        public void LoadSingleItem(AlgoBasketOrderInfo basketOrder, AlgoEntryMode algoEntry, BluType bluType)
        {
            if (basketOrder == null)
                return;

            ResetAlgoOrderEntry();
            algoEntryMode = algoEntry;
            algoBluType = bluType;
            curBluInfo = basketOrder;
            transType = basketOrder.TransType;
            SetSingleOrMultiMode(true);
            SetLotTickSize(basketOrder.scripInfo);

            UpdateOrdTypesOnScrip(basketOrder.scripInfo);
            if (algoEntry != AlgoEntryMode.DISPLAY)
            {
                b_EnableMod = true;
                AlgoPluginStore.algoOrdEntry.panelAlgoStatus.Visibility = Visibility.Collapsed;
            }
            else
            {
                b_EnableMod = false;
                AlgoPluginStore.algoOrdEntry.panelAlgoStatus.Visibility = Visibility.Visible;
                AlgoRequestHndler.GetAlgoExeStatus(basketOrder.BasketId, basketOrder.LineId, basketOrder.SubLineId);
            }

            AlgoDataHelper.AlgoBsktOrdInfoToAlgoItemData(algoInfo, basketOrder);
            if (basketOrder.AlgoExeInfo != null 
                && !string.IsNullOrEmpty(basketOrder.AlgoExeInfo.AlgoName))
            {
                
                bMyAlgo = false;
                // Setting the name runs OnAlgoNameChange, which may load the definition's defaults
                // into algoInfo. The delayed LoadSelectedAlgo below then overwrites them with the
                // BLU's own executor values.
                selectedAlgoName = AlgoPluginStore.GetDisplayAlgoName(basketOrder.AlgoExeInfo.AlgoName);
                OnPropertyChanged("selectedAlgoName");

                // Refills the variants without selecting the first, so SetExeType can select the
                // BLU's own variant.
                LoadAlgoModes(selectedAlgoName, false);
                algoInfo.SetExeType(basketOrder.AlgoExeInfo.AlgoVariant);
                OnAlgoModeChange(algoInfo.selectedExeType);


                // The delay is a fixed wait, not a wait for a reply. The longer 900 ms is used
                // when the definition is not yet loaded, and the load runs either way.
                var delayMS = AlgoPluginStore.IsAlgoDefLoaded(basketOrder.AlgoExeInfo.AlgoName, string.Empty) ? 300 : 900;
                AlgoDataHelper.ExecuteWithDelay(delayMS,
                        new Action(() => {
                            LoadSelectedAlgo(basketOrder.AlgoExeInfo, algoInfo, basketOrder.scripInfo);
                            RefreshAlgoReadOnlyParams();
                        }));

            }
            else
            {
                var itm = basketOrder.args as teaAlgoExecutor;
                if (itm != null && AlgoPluginStore.extAlgoInfoMap.ContainsKey(itm.AlgoName))
                {

                    bMyAlgo = true;
                    selectedAlgoName = itm.AlgoName;
                    OnPropertyChanged("selectedAlgoName");

                    AlgoDataHelper.ExecuteWithDelay(300,
                        new Action(() => {
                            AlgoPluginStore.algoHndl.GetExtAlgoParams(itm, algoInfo, basketOrder.scripInfo);
                            if (algoInfo.extAlgoInfo != null && algoInfo.extAlgoInfo.Count > 0)
                            {
                                algoExtParams.Clear();
                                foreach (var prm in algoInfo.extAlgoInfo)
                                    algoExtParams.Add(prm);
                            }
                        }));
                }
            }
            // In single mode the one entry in multiLineItems is algoInfo itself. Status bar
            // totals, percentages and pause recalculation, which loop over the lines, therefore
            // cover it too.
            multiLineItems.Add(algoInfo);
            SetWindowMode(algoEntryMode, algoBluType);
            RefreshStatusbar(null, null);
        }

        /// <summary>
        /// Sets each line's quantity to a percentage of its base: the total quantity when
        /// bPercOnTotQty, otherwise the residual. Any result other than 100% is rounded up, then
        /// rounded to lot size. Outside MODIFY it is capped at the residual. UnderLines are skipped
        /// except in CREATEALGO and MODIFY, and split lines and zero bases are skipped. Example:
        /// residual 333 at 10% gives ceil(33.3) = 34 before lot rounding.
        /// </summary>
        private void ApplyPercQtyOnMultiLines(double dPerc)
        {
            if (dPerc <= 0) return;
            bool bAllowUnPlaced = algoEntryMode == AlgoEntryMode.CREATEALGO || algoEntryMode == AlgoEntryMode.MODIFY ? true : false;

            foreach (var itm in multiLineItems)
            {
                if (itm.curBluInfo.bluType == BluType.UnderLine && bAllowUnPlaced == false)
                    continue;

                if (itm.bSplitDone)
                    continue;

                long lAllocQty = GetLongValue(itm.ResidualQty);
                long lCurQty = this.bPercOnTotQty ? itm.curBluInfo.TotQty : lAllocQty;

                if (lCurQty == 0)
                    continue;

              
                if (dPerc > 100)
                    dPerc = 100;

                long lQtyToApply = 0;
                if (dPerc == 100)
                {
                    lQtyToApply = lCurQty;
                }
                else
                {
                    lQtyToApply = (long)Math.Ceiling(lCurQty * (dPerc / 100));
                    AlgoDataHelper.RoundOffToLotSize(ref lQtyToApply, itm.curBluInfo.scripInfo);
                }

                if (algoEntryMode != AlgoEntryMode.MODIFY)
                {
                    if (lQtyToApply > lAllocQty)
                        lQtyToApply = lAllocQty;
                }

                itm.OrdQty = lQtyToApply.ToString();
            }
            RefreshStatusbar(null, null);
            // Quantities have changed, so pause quantities are recomputed from them.
            RecalPauseQty();
            
        }
        /// <summary>
        /// For each line, pause quantity = order quantity − offset × lot size, cleared when that is
        /// zero or less. Example: quantity 500, offset 2 and lot 50 give 400; quantity 100 gives 0,
        /// which clears it. Runs only with a positive offset and a pause box that is both visible
        /// and enabled.
        /// </summary>
        private void RecalPauseQty()
        {
            if (lPauseQtyOffSet <= 0) return;
            if (targetWin.txtPauseOrdQty.Visibility != Visibility.Visible) return;
            if (targetWin.txtPauseOrdQty.IsEnabled == false) return;
            foreach (var itm in multiLineItems)
            {
                var lTempQty = GetLongValue(itm.OrdQty) - lPauseQtyOffSet * itm.curBluInfo.scripInfo.LotSize;
                if(lTempQty<=0)
                    itm.PauseOrdQty=string.Empty;
                else
                    itm.PauseOrdQty = lTempQty.ToString();
            }
        }

        /// <summary>
        /// Slice quantity is a percentage of the base: the order quantity when bPercOnTotQty,
        /// otherwise the residual. It is rounded up, then to lot size, and never exceeds the line's
        /// order quantity. Example: order quantity 400 at 25% with bPercOnTotQty gives 100. Lines
        /// with a zero base are skipped.
        /// </summary>
        private void ApplyPercSliceQtyOnMultiLines(double dPerc)
        {
            if (dPerc <= 0) return;

            foreach (var itm in multiLineItems)
            {
                long lAllocQty = GetLongValue(itm.ResidualQty);
                var lCurQty = this.bPercOnTotQty ? GetLongValue(itm.OrdQty) : lAllocQty;

                if (lCurQty == 0)
                    continue;

                long lQtyToApply = 0;
                if (dPerc == 100)
                {
                    lQtyToApply = lCurQty;
                }
                else
                {
                    lQtyToApply = (long)Math.Ceiling(lCurQty * (dPerc / 100));
                    AlgoDataHelper.RoundOffToLotSize(ref lQtyToApply, itm.curBluInfo.scripInfo);
                }
                if (lQtyToApply > GetLongValue(itm.OrdQty))
                    lQtyToApply = GetLongValue(itm.OrdQty);

                itm.SliceQty = lQtyToApply.ToString();
            }
        }

        /// <summary>
        /// Places each pause price the given percentage away from the scrip's reference price:
        /// below it for BUY and above it for anything else. Example: reference 200 at 5% gives 190
        /// for BUY and 210 for SELL. The result is then rounded to the scrip's precision and tick
        /// size and held within the circuit limits from the host's watch data. Lines with a zero
        /// reference price are skipped.
        /// </summary>
        private void ApplyPercPausePriceOnMultiLines(double dPerc)
        {
            if (dPerc <= 0) return;

            foreach (var itm in multiLineItems)
            {
                var dRefPrice = AlgoDataHelper.GetScripRefPrice(itm.curBluInfo.scripInfo);
                if (dRefPrice == 0)
                    continue;

                double dPrice = 0;
                bool bIsBuy = itm.curBluInfo.TransType == "BUY";
                if (bIsBuy)
                {
                    dPrice = (dRefPrice - ((dPerc / 100) * dRefPrice));
                }
                else
                {
                    dPrice = (dRefPrice + ((dPerc / 100) * dRefPrice));
                }

                var isNegPrice = dPrice < 0 ? true : false;

                var dPriceToApply = GeneralConvertor.RoundOffToTickSize(GeneralConvertor.GetInPreci(dPrice, itm.curBluInfo.scripInfo.PreciPoints), itm.curBluInfo.scripInfo, bIsBuy);
                if (isNegPrice)
                    dPriceToApply = -dPriceToApply;

                //Circuite Validation
                var dUpperCircuit = 0.0;
                var dLowerCircuit = 0.0;
                var prKey = itm.curBluInfo.scripInfo.Exchange + "|" + itm.curBluInfo.scripInfo.Token;
                var datUpper = AlgoPluginStore.uftactions.GetWatchProperty(prKey, "Upper_Circuit", DataType.NumberValue);
                var datLower = AlgoPluginStore.uftactions.GetWatchProperty(prKey, "Lower_Circuit", DataType.NumberValue);
                if (datUpper!=null)
                {
                    dUpperCircuit = GetDoubleValue(datUpper.ToString());
                }
                if (datLower != null)
                {
                    dLowerCircuit = GetDoubleValue(datLower.ToString());
                }
                // An upper circuit of 0 means none was found, and it is not applied. The lower
                // circuit defaults to 0, which keeps the price from going below 0 when no limit is
                // known.
                if (dUpperCircuit > 0 && dPriceToApply > dUpperCircuit)
                    dPriceToApply = dUpperCircuit;
                if (dPriceToApply < dLowerCircuit)
                    dPriceToApply = dLowerCircuit;

                itm.PausePrice = dPriceToApply.ToString();
            }
        }

        /// <summary>
        /// A checked pro-rata disables the POV and max POV boxes, because
        /// Apply_ProRata_OnMultiLines writes those values. Unchecking shows or hides them again
        /// from the selected algo's field set. This applies only in multi-line mode with the panel
        /// visible.
        /// </summary>
        private void OnProRataCheck_UnCheck()
        {
            var targetWin = AlgoPluginStore.algoOrdEntry;
            if (!bMultiLineMode || targetWin.panelProRata.Visibility != Visibility.Visible)
                return;

            if (chkProRata)
            {
                targetWin.txtPovPerc.IsEnabled = false;
                targetWin.txtMaxPovPerc.IsEnabled = false;
            }
            else
            {
                var algoDef =  AlgoPluginStore.GetAlgoDefinition_AnyVar(selectedAlgoName);
                if (algoDef == null) return;
                var strFieldSet = algoDef.FieldSet;
                if (string.IsNullOrEmpty(strFieldSet)) return;
                var strFields = strFieldSet.Split(',');
                if (strFields == null || (strFields != null && strFields.Length == 0)) return;
                AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_POV_PERC, targetWin.txtPovPerc);
                AlgoDataHelper.ShowHideParam(strFields, AlgoConstant.INDX_MAXPOV_PERC, targetWin.txtMaxPovPerc);
            }
        }

        /// <summary>
        /// Returns one of three results. null means pro-rata is off or not shown, and callers skip
        /// it. true means all lines share scrip and transaction type. false comes after warning the
        /// user and stops ActionOnMultiItems.
        /// </summary>
        private bool? IsProRata_Applicable()
        {
            if (!chkProRata)
                return null;
            if (!bMultiLineMode || AlgoPluginStore.algoOrdEntry.panelProRata.Visibility != Visibility.Visible)
                return null;
            if (bSameScripAndTrans == true)
                return true;

            var sMsg = "Pro Rata Concept applicable only for Same Scrips and Transaction type";
            AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", sMsg, IconType.Warning);
            return false;
        }

        /// <summary>
        /// Splits the pro-rata total across the lines by quantity share, rounding each share to two
        /// decimals, into POV and/or max POV, whichever boxes are visible. The line with the
        /// largest share absorbs any rounding difference so the shares add up to the total.
        /// Example: total 10 over quantities 1, 1 and 1 gives 3.33 each, summing to 9.99. The first
        /// line, being the first largest found, becomes 3.34.
        /// </summary>
        private void Apply_ProRata_OnMultiLines(double dProRataVal)
        { // Apply Only For POV and MaxPOV - and for Same Scrips
            var targetWin = AlgoPluginStore.algoOrdEntry;
            if (!chkProRata ) return;
            if (targetWin.panelProRata.Visibility == Visibility.Collapsed) return;
            if (dProRataVal <= 0) return;

            var bIsApplicable = IsProRata_Applicable();
            if (bIsApplicable != true) return;
            if (targetWin.txtPovPerc.Visibility != Visibility.Visible && targetWin.txtMaxPovPerc.Visibility != Visibility.Visible)
                return;

            // Calculate Total Qty
            double dTotalQty = 0;
            foreach (var itm in multiLineItems)
            {
                dTotalQty += GetLongValue(itm.OrdQty);
            }
            if (dTotalQty == 0) return;

            double dTempPOV = 0.0;
            double dTempPOVApplied = 0.0;
            AlgoItemData curStockItem = null;

            foreach (var itm in multiLineItems)
            {

                var dTemppovCal = (GetDoubleValue(itm.OrdQty) / dTotalQty) * dProRataVal;
                // Rounds to two decimals through N2 text, so the value written to the line has the
                // precision that is shown.
                dTemppovCal = double.Parse(dTemppovCal.ToString("N2"));

                if (dTemppovCal > dTempPOV)
                {
                  dTempPOV = dTemppovCal;
                  curStockItem = itm;
                }

                dTempPOVApplied += dTemppovCal;

                if (targetWin.txtPovPerc.Visibility == Visibility.Visible)
                    itm.PovPerc = dTemppovCal.ToString();
                if (targetWin.txtMaxPovPerc.Visibility == Visibility.Visible)
                    itm.MaxPovPerc = dTemppovCal.ToString();
            }

            // No correction is made when the shares already add up exactly, or when every share is
            // zero.
            if (dTempPOVApplied==dProRataVal || dTempPOV==0 || curStockItem==null)
              return;

            if (dTempPOVApplied > dProRataVal)
            {
              dTempPOV = dTempPOV - (dTempPOVApplied - dProRataVal);
            }
            else
            {
              dTempPOV = dTempPOV + (dProRataVal - dTempPOVApplied);
            }
            dTempPOV = double.Parse(dTempPOV.ToString("N2"));

            if (targetWin.txtPovPerc.Visibility == Visibility.Visible)
                curStockItem.PovPerc = dTempPOV.ToString();
            if (targetWin.txtMaxPovPerc.Visibility == Visibility.Visible)
                curStockItem.MaxPovPerc = dTempPOV.ToString();
        }
        /// <summary>
        /// Totals quantity and value per side: BUY, BORROW and RECALL count as buy, every other
        /// type as sell. Value = reference price × actual quantity × multiplier × price multiplier.
        /// The scrip and multipliers come from the last line seen with scrip info, so a line
        /// without one uses the previous line's. Starts the 3-second timer so totals keep
        /// refreshing. Does nothing while the status bar is hidden.
        /// </summary>
        private void RefreshStatusbar(object sender, EventArgs e)
        {
          if (!bShowStsBar)
            return;

            if (multiLineItems.Count == 0)
            {
                ClearStatusbar();
                return;
            }

            long buyQty = 0, sellQty = 0;
            double buyPrice = 0, sellPrice = 0;
            double dPriceMul = 1;
            double dQtyMult = 1;
            ScripData lastScrip = null;
            foreach (var itm in multiLineItems)
            {
                if (itm == null)
                    continue;

                if (itm.curBluInfo.scripInfo != null)
                {
                    lastScrip = itm.curBluInfo.scripInfo;
                    dQtyMult = itm.curBluInfo.scripInfo.Multiplier;
                    dPriceMul = itm.curBluInfo.scripInfo.PriceMultiplier;
                }

                long lCurQty = GetLongValue(itm.OrdQty);
                var refPrice = AlgoDataHelper.GetBLURefPrice(itm);

                if (itm.curBluInfo.TransType == "BUY" || itm.curBluInfo.TransType == "BORROW" || itm.curBluInfo.TransType == "RECALL")
                {
                    buyQty += lCurQty;
                    buyPrice += refPrice * GetActualQty(lCurQty, lastScrip) * dQtyMult * dPriceMul;
                }
                else
                {
                    sellQty += lCurQty;
                    sellPrice += refPrice * GetActualQty(lCurQty, lastScrip) * dQtyMult * dPriceMul;
                }
            }

            StatusBarBuyQty = buyQty.ToString();
            StatusBarBuyVal = $"{buyPrice:N2}";
            StatusBarSellVal = $"{sellPrice:N2}";
            StatusBarSellQty = sellQty.ToString();
            if (!timStsBar.IsEnabled)
                timStsBar.Start();
        }

        private void ClearStatusbar()
        {
            StatusBarSellVal = "0";
            StatusBarSellQty = "0";
            StatusBarBuyVal = "0";
            StatusBarBuyQty = "0";
            if (timStsBar.IsEnabled)
                timStsBar.Stop();
        }
        DispatcherTimer timStsBar;
        /// <summary>
        /// Entry point for several BLUs. Each BLU becomes an AlgoItemData holding its executor
        /// values, plus extern parameters when its args hold a teaAlgoExecutor. The first line is
        /// then selected and its algo chosen with bDisableAlgoLoad set, so the name change cannot
        /// overwrite the lines' own values. The first line's parameters load after a delay, and
        /// that delayed call clears the flag.
        /// </summary>
        public void LoadMLineItems(List<AlgoBasketOrderInfo> listBsktItems)
        {
            if (listBsktItems == null)
                return;

            // Sorts by basket, then line, then sub-line, but only when the first item has a real
            // basket id. Basket and line ids sort numerically; SubLineId sorts by its own value.
            if (!string.IsNullOrWhiteSpace(listBsktItems[0].BasketId)
                && listBsktItems[0].BasketId != "0")
            {
                listBsktItems = listBsktItems.OrderBy(s => GetLongValue(s.BasketId))
                .ThenBy(s => GetLongValue(s.LineId))
                .ThenBy(s => s.SubLineId).ToList();
            }

            if (listBsktItems == null)
                return;

            var strAlgoName = string.Empty;

            ResetAlgoOrderEntry();
            SetSingleOrMultiMode(false);
            foreach(var bsktItm in listBsktItems)
            {
                var algoItem = new AlgoItemData();
                AlgoDataHelper.AlgoBsktOrdInfoToAlgoItemData(algoItem, bsktItm);
                AlgoDataHelper.CopyExeProtoItemData(algoItem.curBluInfo.AlgoExeInfo,
                    ref algoItem, bsktItm.algoWinMode, bsktItm.scripInfo);
                if (bsktItm.args != null)
                {
                    var itm = bsktItm.args as teaAlgoExecutor;
                    if (itm != null)
                    {
                        strAlgoName = itm.AlgoName;
                        AlgoPluginStore.algoHndl.GetExtAlgoParams(itm, algoItem, bsktItm.scripInfo);
                    }
                }
                multiLineItems.Add(algoItem);
            }

            // Set before the first line is selected, because LoadSelectedMlineItem passes this
            // flag to AlgoItemData.Copy.
            bSameScripAndTrans =  multi_IsSameScripsAndTransType();
			// Selecting the line runs LoadSelectedMlineItem, which points algoInfo at the first
			// line and applies its mode and BLU type.
			selectedMLineItem = multiLineItems[0];
			if (multiLineItems[0].curBluInfo.AlgoExeInfo != null 
                && !string.IsNullOrEmpty(multiLineItems[0].curBluInfo.AlgoExeInfo.AlgoName))
            {
                bMyAlgo = false;
				bDisableAlgoLoad = true;
                selectedAlgoName = AlgoPluginStore.GetDisplayAlgoName(multiLineItems[0].curBluInfo.AlgoExeInfo.AlgoName);
                OnPropertyChanged("selectedAlgoName");
                multiLineItems[0].SetExeType(multiLineItems[0].curBluInfo.AlgoExeInfo.AlgoVariant);
                // Waits 300 ms when the definition is already loaded and 900 ms otherwise. The
                // flag stays set until the callback runs.
                var delayMS = AlgoPluginStore.IsAlgoDefLoaded(multiLineItems[0].curBluInfo.AlgoExeInfo.AlgoName, string.Empty) ? 300 : 900;
                    AlgoDataHelper.ExecuteWithDelay(delayMS,
                        new Action(() => {
                            LoadSelectedAlgo(multiLineItems[0].curBluInfo.AlgoExeInfo, multiLineItems[0], multiLineItems[0].curBluInfo.scripInfo);
                            bDisableAlgoLoad = false;
                            RefreshAlgoReadOnlyParams();
                        }));
            }
            else if(multiLineItems[0].extAlgoInfo != null && multiLineItems[0].extAlgoInfo.Count >0)
            {
                bMyAlgo = true;
                bDisableAlgoLoad = true;
                selectedAlgoName = strAlgoName;
                OnPropertyChanged("selectedAlgoName");
				AlgoDataHelper.ExecuteWithDelay(300,
					new Action(() => {
                        algoExtParams.Clear();
                        foreach (var prm in multiLineItems[0].extAlgoInfo)
                            algoExtParams.Add(prm);

                        bDisableAlgoLoad = false;
						}));
            }
			// Columns are fitted after 350 ms, later than the 300 ms parameter load.
			AlgoDataHelper.ExecuteWithDelay(350,
				new Action(() => {
					AlgoPluginStore.algoOrdEntry.mlineTblView.BestFitColumns();
				}));
			RefreshStatusbar(null, null);
        }
        /// <summary>
        /// Reloads the algo on every line after a name change. For store algos each line is reset,
        /// given the variant and loaded from the definition's executor data, with the controls
        /// refreshed only for the first line; pro-rata returns to 0. For extern algos each line
        /// gets its own new AlgoExtParams per parameter, and the bound list shows the selected
        /// line's set.
        /// </summary>
        public void ResetMlineParams(AlgoExecutor algoExe, string algoVar, List<AlgoExtParams> listParm = null)
        {
            if (listParm == null)
            {
                percProRata = "0";
                var bIsFirstLine = true;
                foreach (var itm in multiLineItems)
                {
                    itm.Reset(false);
                    itm.SetExeType(algoVar);
                    LoadSelectedAlgo(algoExe, itm, itm.curBluInfo?.scripInfo, bIsFirstLine);
                    bIsFirstLine = false;
                }
            }
            else
            {
                foreach (var itm in multiLineItems)
                {
                    if (itm.extAlgoInfo == null)
                        itm.extAlgoInfo = new List<AlgoExtParams>();
                    itm.extAlgoInfo.Clear();
                    foreach (var param in listParm)
                    {
						var exParams = new AlgoExtParams(param);
						itm.extAlgoInfo.Add(exParams);
					}
                }

                // Without a selected line, the bound list stays as OnAlgoNameChange cleared it.
                if (selectedMLineItem != null)
                {
                    algoExtParams.Clear();
                    foreach (var prm in selectedMLineItem.extAlgoInfo)
                        algoExtParams.Add(prm);
                }
            }
        }
        /// <summary>
        /// In MODIFY and DISPLAY, requests the live algo info for every line by its basket, line
        /// and sub-line ids. UpdateReadOnlyInfo is the member that matches such an executor back to
        /// its line.
        /// </summary>
        public void RefreshAlgoReadOnlyParams()
        {
            if (algoEntryMode != AlgoEntryMode.MODIFY && algoEntryMode != AlgoEntryMode.DISPLAY)
                return;

            foreach (var itm in multiLineItems)
            {
                AlgoRequestHndler.GetBLU_AlgoInfo(itm.curBluInfo.BasketId, itm.curBluInfo.LineId, itm.curBluInfo.SubLineId);
            }
        }
        /// <summary>
        /// Same request for the selected line only, and again only in MODIFY or DISPLAY.
        /// </summary>
        public void RefreshAlgoReadOnlyParamOnDblClick()
        {
            if (algoEntryMode != AlgoEntryMode.MODIFY && algoEntryMode != AlgoEntryMode.DISPLAY)
                return;

            if (selectedMLineItem == null)
                return;

            AlgoRequestHndler.GetBLU_AlgoInfo(selectedMLineItem.curBluInfo.BasketId, selectedMLineItem.curBluInfo.LineId, selectedMLineItem.curBluInfo.SubLineId);
        }
        /// <summary>
        /// Matches the executor to lines by their basket-line-subline order ids formatted as text,
        /// and loads the read-only fields into every match. Lines without executor info are
        /// skipped. Example: an executor with ids 12-3-0 updates each line whose own executor ids
        /// are 12-3-0.
        /// </summary>
        public void UpdateReadOnlyInfo(AlgoExecutor executor)
        {
            if (executor == null)
                return;
            if (multiLineItems.Count == 0)
                return;

            foreach (var itm in multiLineItems)
            {
                if (itm.curBluInfo.AlgoExeInfo != null)
                {
                    string strCurBluInfo = $"{itm.curBluInfo.AlgoExeInfo.BasketOrderId}-{itm.curBluInfo.AlgoExeInfo.LineOrderId}-{itm.curBluInfo.AlgoExeInfo.SubLineOrderId}";
                    string strRecvBluInfo = $"{executor.BasketOrderId}-{executor.LineOrderId}-{executor.SubLineOrderId}";
                    if (strCurBluInfo == strRecvBluInfo)
                    {
                        AlgoDataHelper.LoadReadOnlyFields(executor, itm, itm.curBluInfo.scripInfo);
                    }
                }
            }
        }
        /// <summary>
        /// Fills the variants from the store, or with Aggressive, Normal and Passive when the algo
        /// lists none. With Select1st, the preferred variant is selected if offered, otherwise the
        /// first one.
        /// </summary>
        private void LoadAlgoModes(string strAlgoName, bool Select1st)
        {
            srcExeType.Clear();
            var varList = AlgoPluginStore.GetAvailVarForAlgo(strAlgoName);
            foreach (var strVar in varList)
            {
                srcExeType.Add(strVar);
            }

            if(varList.Count==0)
            {
                srcExeType.Add("Aggressive");
                srcExeType.Add("Normal");
                srcExeType.Add("Passive");
            }

            if (Select1st)
            {
                if (srcExeType.Count > 0)
                {
                    if (!string.IsNullOrEmpty(selDefAlgoVar) && srcExeType.Contains(selDefAlgoVar))
                    {
                        targetWin.comboExeType.SelectedItem = selDefAlgoVar;
                    }
                    else
                        targetWin.comboExeType.SelectedItem = srcExeType[0];
                }
                else
                    targetWin.comboExeType.SelectedItem = string.Empty;
            }
        }

        /// <summary>
        /// Loads a grid line into the panel. bDisableAlgoLoad blocks algo reloads while the line's
        /// mode, type, BLU and parameters are applied. When bApplyToAll is on, the previously
        /// selected line's inputs are copied to all other lines before PrevSelectedMLineItem moves
        /// on.
        /// </summary>
        public void LoadSelectedMlineItem(AlgoItemData itemData)
        {
            if (!bMultiLineMode)
                return;

            if (itemData == null) return;
            if (itemData.curBluInfo == null) return;
            if (itemData.curBluInfo.scripInfo == null) return;

            bDisableAlgoLoad = true;
            // While algoInfo is defAlgoInfo, UpdateOrdTypesOnScrip writes its default order type
            // there. The line's own selected order type is therefore left alone.
            algoInfo = defAlgoInfo;
            SetLotTickSize(itemData.curBluInfo.scripInfo);
            UpdateOrdTypesOnScrip(itemData.curBluInfo.scripInfo);
            b_EnableMod = true;

            algoInfo = itemData;
            
            algoEntryMode = itemData.curBluInfo.algoWinMode;
            algoBluType = itemData.curBluInfo.bluType;
            curBluInfo = itemData.curBluInfo;
            transType = itemData.curBluInfo.TransType;
            // The execution venue is offered only when Is_SOR_BLU accepts the BLU's exchange.
            itemData.ShowExeVenue = AlgoDataHelper.Is_SOR_BLU(itemData.curBluInfo.Exchange);
            AlgoPluginStore.algoOrdEntry.panelAlgoStatus.Visibility = Visibility.Collapsed;
            if (bMyAlgo)
            {
                algoExtParams.Clear();
                if (itemData.extAlgoInfo != null)
                {
                    foreach (var prm in itemData.extAlgoInfo)
                        algoExtParams.Add(prm);
                }

            }
            else
            {
                if (itemData.curBluInfo.AlgoExeInfo != null)
                {
                    // The time boxes are blanked when the line's executor has no time set, so the
                    // previous line's time is not left showing.
                    if (!itemData.curBluInfo.AlgoExeInfo.ShouldSerializeStartTime())
                        AlgoPluginStore.algoOrdEntry.timeCtrlStartTime.EditValue = string.Empty;
                    if (!itemData.curBluInfo.AlgoExeInfo.ShouldSerializeEndTime())
                        AlgoPluginStore.algoOrdEntry.timeCtrlEndTime.EditValue = string.Empty;
                }
            }

            if (bApplyToAll)
                CopyExeParamInputToAll(PrevSelectedMLineItem);

            PrevSelectedMLineItem = selectedMLineItem;
            SetWindowMode(algoEntryMode, algoBluType);

            // The same blanking is applied from the item's own times, after the window mode has
            // been set.
            if (!AlgoDataHelper.IsTimeSet(itemData.StartTime))
                AlgoPluginStore.algoOrdEntry.timeCtrlStartTime.EditValue = string.Empty;
            if (!AlgoDataHelper.IsTimeSet(itemData.EndTime))
                AlgoPluginStore.algoOrdEntry.timeCtrlEndTime.EditValue = string.Empty;

            bDisableAlgoLoad = false;
        }

        /// <summary>
        /// Resets before closing so the next open starts clean. Every successful send ends here.
        /// </summary>
        private void CloseAlgoOrdEntry()
        {
            ResetAlgoOrderEntry();
            AlgoPluginStore.algoOrdEntry.Close();
        }
        /// <summary>
        /// Ignored in single mode. In multi-line mode, turning it either way triggers an immediate
        /// copy in the setter.
        /// </summary>
        private void ToggleApplyToAll()
        {
            if (!bMultiLineMode)
                return;

            bApplyToAll = !bApplyToAll;
        }

        #region Place Algo
        /// <summary>
        /// Place button handler. It checks, in order: editing is enabled, an algo and a variant are
        /// chosen, a definition exists for store algos, the fixed-algo rules hold, and any
        /// percentage typed is above 0 and at most 100. If a pause offset is set and a line has no
        /// pause quantity, OK continues. Cancel recalculates pause quantities and stops so they can
        /// be reviewed. It then takes the multi-line or single-item path.
        /// </summary>
        private void DefaultbtnClick()
        {
            if (!b_EnableMod) return;
            #region Validation
            if (string.IsNullOrEmpty(selectedAlgoName))
            {
                AlgoPluginStore.algoOrdEntry.comboAlgoNames.Focus();
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Select Algo", IconType.Warning);
                return;
            }
            if (string.IsNullOrEmpty(algoInfo?.selectedExeType))
            {
                AlgoPluginStore.algoOrdEntry.comboExeType.Focus();
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Select Algo Variant", IconType.Warning);
                return;
            }

            if (!bMyAlgo && (AlgoPluginStore.GetAlgoDefinition_AnyVar(selectedAlgoName) == null))
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo info not found !\nPlease Refresh Algo", IconType.Warning);
                return;
            }
            if (!bMyAlgo && !IsAlgoChangeAllowed())
                return;

            /// Perc Qty Validation
            if (bShowQtyInPerc && !string.IsNullOrWhiteSpace(AlgoPluginStore.algoOrdEntry.PercQtyTxt.EditText))
            {
                var dPerc = GeneralConvertor.GetDoubleValue(AlgoPluginStore.algoOrdEntry.PercQtyTxt.EditText);
                if (dPerc > 100 || dPerc <= 0)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Qty % must be in Range (1-100)%", IconType.Warning);
                    return;
                }
            }
            /// Slice Qty Validation
            if (bShowSliceQtyInPerc && targetWin.txtSliceOrdQty.Visibility == Visibility.Visible && !string.IsNullOrWhiteSpace(AlgoPluginStore.algoOrdEntry.percSliceQtyTxt.EditText))
            {
                var dPerc = GeneralConvertor.GetDoubleValue(AlgoPluginStore.algoOrdEntry.percSliceQtyTxt.EditText);
                if (dPerc > 100 || dPerc <= 0)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Slice Qty % must be in Range (1-100)%", IconType.Warning);
                    return;
                }
            }

            if (bShowPausePriceInPerc && targetWin.txtPausePrice.Visibility == Visibility.Visible && !string.IsNullOrWhiteSpace(AlgoPluginStore.algoOrdEntry.percPausePriceTxt.EditText))
            {
                var dPerc = GeneralConvertor.GetDoubleValue(AlgoPluginStore.algoOrdEntry.percPausePriceTxt.EditText);
                if (dPerc > 100 || dPerc <= 0)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Pause Price % must be in Range (1-100)%", IconType.Warning);
                    return;
                }
            }

            // Validate Pause Qty if PauseQtyOffset is Set
            if (lPauseQtyOffSet > 0 && targetWin.txtPauseOrdQty.Visibility == Visibility.Visible)
            {
                bool isPauseTobeSet = false;
                // Any line with an empty pause quantity triggers the prompt. In single mode that
                // means algoInfo, the only line.
                foreach (var itm in multiLineItems)
                {
                    if (string.IsNullOrWhiteSpace(itm.PauseOrdQty))
                    {
                        isPauseTobeSet = true;
                    }
                }

                if (isPauseTobeSet)
                {
                    var strMsg = "Pause Qty not Set!\n";
                    strMsg += "[OK] Continue anyway... \n[CANCEL] Apply Pause Qty offset";
                    var nStart = AlgoPluginStore.uftactions.ShowMessageBoxDailog(targetWin, "Confirmation", strMsg,
                                    MsgBoxButtons.OKCancel);
                    if (nStart != (int)MessageBoxResult.OK)
                    {
                        RecalPauseQty();
                        AlgoPluginStore.uftactions.ShowToastMessage("Pause Qty offset applied", (int)LogMsgType.Warning, false);
                        return;
                    }
                }
            }
            #endregion Perc Qty Validation

            if (bMultiLineMode)
                ActionOnMultiItems();
            else
                ActionOnSingleItem();
        }
        /// <summary>
        /// Checks quantity against MaxQtyToPlace: zero is refused and more than the maximum is
        /// refused. UnderLines outside MODIFY, and both SUBMIT modes, require exactly the maximum.
        /// Store algos are validated and turned into an AlgoExecutor, which is then sent according
        /// to the mode. Extern algos build a teaAlgoExecutor and go through the private overloads.
        /// The window closes after any send.
        /// </summary>
        private void ActionOnSingleItem()
        {
            if (curBluInfo == null || curBluInfo?.scripInfo == null)
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "BLU Info not loaded.", IconType.Warning);
                return;
            }

            var lQty = GetLongValue(algoInfo.OrdQty);
            if (lQty == 0)
            {
                AlgoPluginStore.algoOrdEntry.QtyTxt.Focus();
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Enter valid Qty", IconType.Warning);
                return;
            }
            else if (lQty > curBluInfo.MaxQtyToPlace)
            {
                AlgoPluginStore.algoOrdEntry.QtyTxt.Focus();
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Qty can not be greater than allocated qty : " + curBluInfo.MaxQtyToPlace.ToString(), IconType.Warning);
                return;
            }
            if (curBluInfo.bluType == BluType.UnderLine
                && lQty != curBluInfo.MaxQtyToPlace && algoEntryMode != AlgoEntryMode.MODIFY)
            {
                AlgoPluginStore.algoOrdEntry.QtyTxt.Focus();
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Partial Qty not allowed for a Algo UnderLine", IconType.Warning);
                return;
            }

            if (lQty != curBluInfo.MaxQtyToPlace && (algoEntryMode == AlgoEntryMode.SUBMIT || algoEntryMode == AlgoEntryMode.SUBMIT_BKT))
            {
                AlgoPluginStore.algoOrdEntry.QtyTxt.Focus();
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Partial Qty not allowed", IconType.Warning);
                return;
            }
            if (!bMyAlgo)
            {
                if (!AlgoDataHelper.ValidateUserInput(algoInfo, curBluInfo, selectedAlgoName))
                    return;

                var executor = AlgoDataHelper.FillExecutionParam(algoInfo, curBluInfo);
                if (executor == null)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo:Invalid operation.\n Check logs for more Info", IconType.Warning);
                    return;
                }
                if (algoEntryMode == AlgoEntryMode.SUBMIT || algoEntryMode == AlgoEntryMode.SUBMIT_BKT)
                {
                    // Submit hands the executor and the BLU's args to the host callback instead of
                    // sending a request here, then closes.
                    AlgoPluginStore.uftactions.algoPlugin_SubmitCallBack(executor, curBluInfo.args);
                    CloseAlgoOrdEntry();
                    return;
                }

                if (algoEntryMode == AlgoEntryMode.CREATEALGO)
                {
                    if (algoBluType == BluType.Basket)
                        CreateAlgoBasket(executor, algoInfo);
                    else
                    {
                        // For a FIXWO basket, the basket is accepted through the host before the
                        // line is created.
                        if (curBluInfo.BasketLogic == AlgoConstant.NT_FIX_WORKED)
                            AlgoPluginStore.uftactions.algoPlugin_Accept_FIXWO(curBluInfo.BasketId);
                        CreateAlgoLineOrUndLine(executor, algoInfo, curBluInfo.OwnerId);
                    }
                }
                else if (algoEntryMode == AlgoEntryMode.PLACEALGO)
                {
                    // PLACEALGO on a Line is sent as a create instead of a place when the quantity
                    // is not the whole unallocated quantity, or when the total differs from the
                    // unallocated quantity. Example: total 1000, unallocated 1000 and quantity
                    // 1000 places; quantity 600 creates.
                    bool bIsFixLine = false;
                    if (algoBluType == BluType.Line && (GetLongValue(algoInfo.OrdQty) != curBluInfo.UnAlocQty || curBluInfo.TotQty != curBluInfo.UnAlocQty))
                    {
                        bIsFixLine = true;
                    }
                    if (algoBluType == BluType.UnderLine || !bIsFixLine)
                        PlaceLineOrUnderLine(executor, algoInfo);
                    else
                    {
                        if (curBluInfo.BasketLogic == AlgoConstant.NT_FIX_WORKED)
                            AlgoPluginStore.uftactions.algoPlugin_Accept_FIXWO(curBluInfo.BasketId);
                        CreateAlgoLineOrUndLine(executor, algoInfo, curBluInfo.OwnerId);
                    }
                }
                else if (algoEntryMode == AlgoEntryMode.MODIFY)
                    ModifyLineOrUnderLine(executor, algoInfo, curBluInfo.OwnerId);
            }
            else
            {
                var executor = AlgoDataHelper.FillExtExecutionParam(algoInfo, curBluInfo);
                if (executor == null)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo:Invalid operation.\n Check logs for more Info", IconType.Warning);
                    return;
                }
                if (algoEntryMode == AlgoEntryMode.CREATEALGO)
                {
                    if (algoBluType == BluType.Basket)
                        CreateAlgoBasket(executor);
                    else
                        CreateAlgoLineOrUndLine(executor);
                }
                else if (algoEntryMode == AlgoEntryMode.PLACEALGO)
                    PlaceLineOrUnderLine(executor);
                else if (algoEntryMode == AlgoEntryMode.MODIFY)
                    ModifyLineOrUnderLine(executor);
            }

            CloseAlgoOrdEntry();
        }
        /// <summary>
        /// Validates every line before sending anything. It checks the pro-rata range when pro-rata
        /// applies, then each line's quantity, maximum and underline rule, prefixing messages with
        /// that line's ids. Store executors are also mapped back to their line. Requests go out in
        /// line order only when every line produced an executor, after which the window closes. Any
        /// failure returns before the first request.
        /// </summary>
        private void ActionOnMultiItems()
        {
            List<object> execParam = new List<object>();
            Dictionary<AlgoExecutor, AlgoItemData> execItmMap = new Dictionary<AlgoExecutor, AlgoItemData>();

            var bIsProRata = IsProRata_Applicable();
            // false means the user has already been warned. null means pro-rata is off, and no
            // range check is made.
            if (bIsProRata == false)
              return;
            if (bIsProRata == true)
            {
                // The range is read from the text box rather than from the percProRata property.
                var dProRataVal = GetDoubleValue(AlgoPluginStore.algoOrdEntry.proRataTxt.EditText);
                if (dProRataVal > 100 || dProRataVal <= 0)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Pro Rata % must be in Range (1-100)%", IconType.Warning);
                    return;
                }
            }

            // Copies the selected line's inputs once more, so the last edits reach every line
            // before validation.
            if (bApplyToAll)
                CopyExeParamInputToAll(selectedMLineItem);

            foreach (var itm in multiLineItems)
            {
                string strBleInfo = string.Empty;
                if (itm == null || itm.curBluInfo == null || itm.curBluInfo.scripInfo == null)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "BLU Info not loaded.", IconType.Warning);
                    return;
                }
                if (itm.curBluInfo.bluType == BluType.Line)
                {
                    strBleInfo = $"{itm.curBluInfo.BasketId}-{itm.curBluInfo.LineId}";
                }
                else
                    strBleInfo = $"{itm.curBluInfo.BasketId}-{itm.curBluInfo.LineId}-{itm.curBluInfo.SubLineId}";

                strBleInfo += " : ";
                // Lines with no basket id get no prefix in their messages.
                if (string.IsNullOrWhiteSpace(itm.curBluInfo.BasketId) || itm.curBluInfo.BasketId == "0")
                    strBleInfo = string.Empty;

                if (GetLongValue(itm.OrdQty) == 0)
                {
                    AlgoPluginStore.algoOrdEntry.QtyTxt.Focus();
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", strBleInfo + "Please Enter valid Qty", IconType.Warning);
                    return;
                }
                else if (GetLongValue(itm.OrdQty) > itm.curBluInfo.MaxQtyToPlace)
                {
                    AlgoPluginStore.algoOrdEntry.QtyTxt.Focus();
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", strBleInfo + "Qty can not be greater than allocated qty : " + itm.curBluInfo.MaxQtyToPlace.ToString(), IconType.Warning);
                    return;
                }
                if (itm.curBluInfo.bluType == BluType.UnderLine
                    && GetLongValue(itm.OrdQty) != itm.curBluInfo.MaxQtyToPlace && algoEntryMode != AlgoEntryMode.MODIFY)
                {
                    AlgoPluginStore.algoOrdEntry.QtyTxt.Focus();
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", strBleInfo + "Partial Qty not allowed for a Algo UnderLine", IconType.Warning);
                    return;
                }

                if (!bMyAlgo)
                {
                    if (!AlgoDataHelper.ValidateUserInput(itm, itm.curBluInfo, selectedAlgoName))
                        return;

                    var executor = AlgoDataHelper.FillExecutionParam(itm, itm.curBluInfo, strBleInfo);
                    if (executor == null)
                    {
                        AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo:Invalid operation.\n Check logs for more Info", IconType.Warning);
                        AlgoPluginStore.uftactions.AddLog(strBleInfo + "Algo:Invalid operation", string.Empty);
                        return;
                    }
                    execParam.Add(executor);
                    execItmMap.Add(executor, itm);
                }
                else
                {
                    var executor = AlgoDataHelper.FillExtExecutionParam(itm, itm.curBluInfo, strBleInfo);
                    if (executor == null)
                    {
                        AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo:Invalid operation.\n Check logs for more Info", IconType.Warning);
                        AlgoPluginStore.uftactions.AddLog(strBleInfo + "Algo:Invalid operation", string.Empty);
                        return;
                    }
                    execParam.Add(executor);
                }
            }

            if (execParam.Count == multiLineItems.Count)
            {
                if (!bMyAlgo)
                {
                    // Store executors are looked up in execItmMap to reach their line's prices,
                    // BLU type and owner.
                    foreach (AlgoExecutor executor in execParam)
                    {
                        if (algoEntryMode == AlgoEntryMode.CREATEALGO)
                        {
                            if (algoBluType == BluType.Basket)
                                CreateAlgoBasket(executor, execItmMap[executor]);
                            else
                                CreateAlgoLineOrUndLine(executor, execItmMap[executor], execItmMap[executor].curBluInfo.OwnerId);
                        }
                        else if (algoEntryMode == AlgoEntryMode.PLACEALGO)
                        {
                            bool bIsFixLine = false;
                            // Same place-or-create rule as in single mode, but using the
                            // executor's total quantity.
                            if (execItmMap[executor].curBluInfo.bluType == BluType.Line && (executor.TotalOrdQty != execItmMap[executor].curBluInfo.UnAlocQty || execItmMap[executor].curBluInfo.TotQty != execItmMap[executor].curBluInfo.UnAlocQty))
                            {
                                bIsFixLine = true;
                            }
                            if (execItmMap[executor].curBluInfo.bluType == BluType.UnderLine || !bIsFixLine)
                                PlaceLineOrUnderLine(executor, execItmMap[executor]);
                            else
                                CreateAlgoLineOrUndLine(executor, execItmMap[executor], execItmMap[executor].curBluInfo.OwnerId);
                        }
                        else if (algoEntryMode == AlgoEntryMode.MODIFY)
                            ModifyLineOrUnderLine(executor, execItmMap[executor], execItmMap[executor].curBluInfo.OwnerId);

                    }
                }
                else
                {
                    foreach (teaAlgoExecutor executor in execParam)
                    {
                        // The extern overloads read the BLU type and basket info from the window,
                        // so each executor is sent with its own line's (execParam is in line order).
                        curBluInfo = multiLineItems[execParam.IndexOf(executor)].curBluInfo;
                        algoBluType = curBluInfo.bluType;
                        if (algoEntryMode == AlgoEntryMode.CREATEALGO)
                        {
                            if (algoBluType == BluType.Basket)
                                CreateAlgoBasket(executor);
                            else
                                CreateAlgoLineOrUndLine(executor);
                        }
                        else if (algoEntryMode == AlgoEntryMode.PLACEALGO)
                            PlaceLineOrUnderLine(executor);
                        else if (algoEntryMode == AlgoEntryMode.MODIFY)
                            ModifyLineOrUnderLine(executor);
                    }
                }
                CloseAlgoOrdEntry();
                return;
            }
            else
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo:Invalid operation.\n Check logs for more Info", IconType.Warning);
                return;
            }
        }
        /// <summary>
        /// Fixed algos keep both their algo and their quantity. In multi-line mode a line counts as
        /// fixed by bIsFixAlgo; in single mode by IsFixAlgoSrc on the basket logic. The chosen
        /// display name must match the existing one, and the quantity must equal MaxQtyToPlace. The
        /// AR_ALLOW_UNSOLICITED_MODIFY role lifts both rules. Items with no existing executor are
        /// not checked.
        /// </summary>
        private bool IsAlgoChangeAllowed()
        {
            var bAllowUnsolicitedModify = AlgoPluginStore.uftactions.IsRoleEnabled("AR_ALLOW_UNSOLICITED_MODIFY");
            if (bMultiLineMode)
            {
                foreach (var itm in multiLineItems)
                {
                    if (itm.curBluInfo.AlgoExeInfo == null)
                        continue;
                    if (!itm.bIsFixAlgo || bAllowUnsolicitedModify)
                        continue;

                    if (AlgoPluginStore.GetDisplayAlgoName(itm.curBluInfo.AlgoExeInfo.AlgoName) != selectedAlgoName)
                    {
                        AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", itm.curBluInfo.BasketLogic + " : Algo Change not allowed!", IconType.Warning);
                        return false;
                    }

                    if(GetLongValue(itm.OrdQty) != itm.curBluInfo.MaxQtyToPlace)
                    {
                        AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", itm.curBluInfo.BasketLogic + " : Algo Qty Change not allowed!", IconType.Warning);
                        return false;
                    }
                }
            }
            else
            {
                if (algoInfo == null || algoInfo.curBluInfo == null) return true;
                if (algoInfo.curBluInfo.AlgoExeInfo == null) return true;
                
                if (!AlgoDataHelper.IsFixAlgoSrc(algoInfo.curBluInfo.BasketLogic) || bAllowUnsolicitedModify) return true;

                if (AlgoPluginStore.GetDisplayAlgoName(algoInfo.curBluInfo.AlgoExeInfo.AlgoName) != selectedAlgoName)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", algoInfo.curBluInfo.BasketLogic + " : Algo Change not allowed!", IconType.Warning);
                    return false;
                }

                if (GetLongValue(algoInfo.OrdQty) != algoInfo.curBluInfo.MaxQtyToPlace)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", algoInfo.curBluInfo.BasketLogic + " : Algo Qty Change not allowed!", IconType.Warning);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Builds the update with the line price converted by ConvertRupeesToPaisa for the scrip,
        /// the soft and fixed prices only when present, and the executor attached. A set sub-line
        /// id places an underline with the basket-line-subline ids. Otherwise a line is placed,
        /// with the final argument true. No quantity goes into these params.
        /// </summary>
        public static void PlaceLineOrUnderLine(AlgoExecutor algoExecutor, AlgoItemData algoItem)
        {
            string strBleInfo = string.Empty;
            if (algoExecutor == null)
                return;

            BasketOrderParams updateBasket = new BasketOrderParams();
            updateBasket.BasketOrderId = algoExecutor.BasketOrderId;
            updateBasket.Segment = algoExecutor.Segment;
            updateBasket.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(algoItem.LinePrice, algoItem.curBluInfo.scripInfo);
            if (!string.IsNullOrEmpty(algoItem.SoftPrice))
            {
                updateBasket.SoftPrice = GeneralConvertor.ConvertRupeesToPaisa(algoItem.SoftPrice, algoItem.curBluInfo.scripInfo);
            }
            if (algoExecutor.ShouldSerializeFixedPrice())
            {
                updateBasket.FixedPrice = algoExecutor.FixedPrice;
            }
            updateBasket.Algoexec = algoExecutor;
            AlgoDataHelper.UpdateTimeStamp(updateBasket);

            // ShouldSerializeSubLineOrderId follows the protobuf-net pattern for whether
            // SubLineOrderId was set, and that decides underline versus line.
            if (algoExecutor.ShouldSerializeSubLineOrderId())
            {
                updateBasket.LineOrderId = algoExecutor.LineOrderId;
                updateBasket.SubLineOrderId = algoExecutor.SubLineOrderId;
                strBleInfo = $"{algoExecutor.BasketOrderId}-{algoExecutor.LineOrderId}-{algoExecutor.SubLineOrderId}";
                AlgoRequestHndler.PlaceAlgoLineUnderLine(updateBasket, algoExecutor.AlgoName, strBleInfo);
            }
            else
            {
                updateBasket.LineOrderId = algoExecutor.LineOrderId;
                strBleInfo = $"{algoExecutor.BasketOrderId}-{algoExecutor.LineOrderId}";
                AlgoRequestHndler.PlaceAlgoLineUnderLine(updateBasket, algoExecutor.AlgoName, strBleInfo, true);
            }
            AlgoPluginStore.uftactions.ShowToastMessage("Request sent to Place Algo for BLU Id : " + strBleInfo, (int)LogMsgType.Info, false);
        }
        /// <summary>
        /// Marks the executor as a modify. It sends quantity, prices, account, user and ids with
        /// execution mode M and source TT. bDifferentOrdQty tells the handler whether the total
        /// quantity differs from the BLU's current executor. The owner is set as sub-line owner or
        /// line owner depending on whether a sub-line id is set.
        /// </summary>
        public static void ModifyLineOrUnderLine(AlgoExecutor algoExecutor, AlgoItemData algoItem, string strOwnerId)
        {
            string strBleInfo = string.Empty;
            if (algoExecutor == null)
                return;

            var bDifferentOrdQty = false;
            if (algoItem.curBluInfo.AlgoExeInfo != null && algoExecutor.TotalOrdQty != algoItem.curBluInfo.AlgoExeInfo.TotalOrdQty)
                bDifferentOrdQty = true;


            algoExecutor.ModifyAlgoInstance = true;

            BasketOrderParams updateBasket = new BasketOrderParams();
            updateBasket.QtyToFill = algoExecutor.TotalOrdQty;
            updateBasket.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(algoItem.LinePrice, algoItem.curBluInfo.scripInfo);
            if (!string.IsNullOrEmpty(algoItem.SoftPrice))
            {
                updateBasket.SoftPrice = GeneralConvertor.ConvertRupeesToPaisa(algoItem.SoftPrice, algoItem.curBluInfo.scripInfo);
            }
            else
            {
                // An empty soft price is sent as long.MinValue in a modify. Create and place leave
                // the field unset instead.
                updateBasket.SoftPrice = long.MinValue;
            }
            if (algoExecutor.ShouldSerializeFixedPrice())
            {
                updateBasket.FixedPrice = algoExecutor.FixedPrice;
            }

            updateBasket.AcctId = algoExecutor.AcctId;
            updateBasket.UserId = algoExecutor.UserId;
            updateBasket.BasketOrderId = algoExecutor.BasketOrderId;
            updateBasket.LineOrderId = algoExecutor.LineOrderId;
            updateBasket.Segment = algoExecutor.Segment;
            updateBasket.ExecutionMode = "M";
            updateBasket.OrdSrc = "TT";
            updateBasket.Algoexec = algoExecutor;
            AlgoDataHelper.UpdateTimeStamp(updateBasket);
            if (algoExecutor.ShouldSerializeSubLineOrderId())
            {
                updateBasket.SubLineOwnerUserId = strOwnerId;
                updateBasket.SubLineOrderId = algoExecutor.SubLineOrderId;
                strBleInfo = $"{algoExecutor.BasketOrderId}-{algoExecutor.LineOrderId}-{algoExecutor.SubLineOrderId}";
                AlgoRequestHndler.ModifyAlgoLineUnderLine(updateBasket, false, bDifferentOrdQty);
            }
            else
            {
                updateBasket.LineOwnerUserId = strOwnerId;
                strBleInfo = $"{algoExecutor.BasketOrderId}-{algoExecutor.LineOrderId}";
                AlgoRequestHndler.ModifyAlgoLineUnderLine(updateBasket, true, bDifferentOrdQty);
            }
            AlgoPluginStore.uftactions.ShowToastMessage("Request sent to Modify AlgoLine for BLU Id : " + strBleInfo, (int)LogMsgType.Info, false);
        }

        /// <summary>
        /// Builds the add from the executor and the line. For exchange ANY, the scrip's unique key
        /// is sent as the trading symbol. A LMT choice on a BLU priced MKT sends price type LMT;
        /// otherwise no price type is set here. A LineOrderId of 0 creates a line owned by
        /// strOwnerId; any other value creates an underline under that line.
        /// </summary>
        public static void CreateAlgoLineOrUndLine(AlgoExecutor algoExecutor, AlgoItemData algoItem, string strOwnerId)
        {
            if (algoExecutor == null)
                return;
            string strBleInfo = string.Empty;
            BasketOrderParams addBasket = new BasketOrderParams();
            addBasket.TradingSymbol = algoExecutor.TradingSymbol;
            if (algoItem.curBluInfo.Exchange == "ANY")
                addBasket.TradingSymbol = algoItem.curBluInfo.scripInfo.UniqueKey;
            addBasket.ExchSeg = algoItem.curBluInfo.Exchange;
            addBasket.Segment = algoExecutor.Segment;
            addBasket.TransType = algoExecutor.TransType;
            addBasket.QtyToFill = algoExecutor.TotalOrdQty;
            if (algoItem.selectedOrdType == "LMT" && algoItem.curBluInfo.PriceType == "MKT")
            {
                addBasket.PriceType = "LMT";
            }

            addBasket.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(algoItem.LinePrice, algoItem.curBluInfo.scripInfo);
            if (!string.IsNullOrEmpty(algoItem.SoftPrice))
            {
                addBasket.SoftPrice = GeneralConvertor.ConvertRupeesToPaisa(algoItem.SoftPrice, algoItem.curBluInfo.scripInfo);
            }
            if (algoExecutor.ShouldSerializeFixedPrice())
            {
                addBasket.FixedPrice = algoExecutor.FixedPrice;
            }

            addBasket.AcctId = algoExecutor.AcctId;
            addBasket.UserId = algoExecutor.UserId;
            addBasket.BasketOrderId = algoExecutor.BasketOrderId;
            if (algoExecutor.LineOrderId == 0) // Line Creation
            {
                strBleInfo = string.Format("Request sent to Create AlgoLine for BLU Id : " + algoItem.curBluInfo.BasketId + "-" + algoItem.curBluInfo.LineId);
                addBasket.LineOwnerUserId = strOwnerId;
            }
            else // Under Line Creation
            {
                strBleInfo = string.Format("Request sent to Create Algo UnderLine for BLU Id : " + algoItem.curBluInfo.BasketId + "-" + algoItem.curBluInfo.LineId + "-" + algoItem.curBluInfo.SubLineId);
                addBasket.LineOrderId = algoExecutor.LineOrderId;
                addBasket.SubLineOwnerUserId = strOwnerId;
            }
            addBasket.ExecutionMode = "M";
            addBasket.OrdSrc = "TT";
            addBasket.Algoexec = algoExecutor;
            AlgoDataHelper.UpdateTimeStamp(addBasket);
            if (algoExecutor.LineOrderId == 0)
                AlgoRequestHndler.CreateAlgoLine(addBasket, algoExecutor.AlgoName);
            else
                AlgoRequestHndler.CreateAlgoUnderLine(addBasket, algoExecutor.AlgoName);

            AlgoPluginStore.uftactions.ShowToastMessage(strBleInfo, (int)LogMsgType.Info, false);
        }
        /// <summary>
        /// Reuses the BasketOrderParams held in the BLU's args, filling in segment, prices and
        /// executor before sending. The line owner is the executor's user id. If args hold anything
        /// else, the user is warned and nothing is sent.
        /// </summary>
        public static void CreateAlgoBasket(AlgoExecutor algoExecutor, AlgoItemData algoItem)
        {
            if (algoExecutor == null)
                return;

            BasketOrderParams basketParams = algoItem.curBluInfo.args as BasketOrderParams;
            if (basketParams == null)
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Basket Info not loaded!", IconType.Warning);
                return;
            }

            basketParams.Segment = algoExecutor.Segment;
            basketParams.LineOwnerUserId = algoExecutor.UserId;
            basketParams.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(algoItem.LinePrice, algoItem.curBluInfo.scripInfo);
            if (!string.IsNullOrEmpty(algoItem.SoftPrice))
            {
                basketParams.SoftPrice = GeneralConvertor.ConvertRupeesToPaisa(algoItem.SoftPrice, algoItem.curBluInfo.scripInfo);
            }
            if (algoExecutor.ShouldSerializeFixedPrice())
            {
                basketParams.FixedPrice = algoExecutor.FixedPrice;
            }
            basketParams.Algoexec = algoExecutor;
            AlgoDataHelper.UpdateTimeStamp(basketParams);
            AlgoRequestHndler.CreateAlgoBasket(basketParams, algoExecutor.AlgoName);
        }
        #endregion Place Algo
        #region Extern Algo

        /// <summary>
        /// Extern counterpart of place. Only the basket and line ids and the executor go out, with
        /// no prices. A set sub-line id means an underline.
        /// </summary>
        private void PlaceLineOrUnderLine(teaAlgoExecutor algoExecutor)
        {
            string strBleInfo = string.Empty;
            if (algoExecutor == null)
                return;

            BasketOrderParams updateBasket = new BasketOrderParams();
            updateBasket.BasketOrderId = algoExecutor.BasketOrderId;
            updateBasket.Extalgoexec = algoExecutor;
            AlgoDataHelper.UpdateTimeStamp(updateBasket);
            if (algoExecutor.ShouldSerializeSubLineOrderId())
            {
                updateBasket.LineOrderId = algoExecutor.LineOrderId;
                updateBasket.SubLineOrderId = algoExecutor.SubLineOrderId;
                strBleInfo = $"{algoExecutor.BasketOrderId}-{algoExecutor.LineOrderId}-{algoExecutor.SubLineOrderId}";
                AlgoRequestHndler.PlaceAlgoLineUnderLine(updateBasket, algoExecutor.AlgoName, strBleInfo);
            }
            else
            {
                updateBasket.LineOrderId = algoExecutor.LineOrderId;
                strBleInfo = $"{algoExecutor.BasketOrderId}-{algoExecutor.LineOrderId}";
                AlgoRequestHndler.PlaceAlgoLineUnderLine(updateBasket, algoExecutor.AlgoName, strBleInfo, true);
            }
            AlgoPluginStore.uftactions.ShowToastMessage("Request sent to Place Algo for BLU Id : " + strBleInfo, (int)LogMsgType.Info, false);
        }
        /// <summary>
        /// Extern modify takes the price straight from the executor's PriceToFill, with no
        /// conversion here, and uses the executor's user as the owner.
        /// </summary>
        private void ModifyLineOrUnderLine(teaAlgoExecutor algoExecutor)
        {
            string strBleInfo = string.Empty;
            if (algoExecutor == null)
                return;

            algoExecutor.ModifyAlgoInstance = true;
            BasketOrderParams updateBasket = new BasketOrderParams();
            updateBasket.QtyToFill = algoExecutor.TotalOrdQty;
            updateBasket.PriceToFill = algoExecutor.PriceToFill;
            updateBasket.AcctId = algoExecutor.AcctId;
            updateBasket.UserId = algoExecutor.UserId;
            updateBasket.BasketOrderId = algoExecutor.BasketOrderId;
            updateBasket.LineOrderId = algoExecutor.LineOrderId;
            updateBasket.ExecutionMode = "M";
            updateBasket.OrdSrc = "TT";
            updateBasket.Extalgoexec = algoExecutor;
            AlgoDataHelper.UpdateTimeStamp(updateBasket);
            if (algoExecutor.ShouldSerializeSubLineOrderId())
            {
                updateBasket.SubLineOwnerUserId = algoExecutor.UserId;
                updateBasket.SubLineOrderId = algoExecutor.SubLineOrderId;
                strBleInfo = $"{algoExecutor.BasketOrderId}-{algoExecutor.LineOrderId}-{algoExecutor.SubLineOrderId}";
                AlgoRequestHndler.ModifyExtAlgoLineUnderLine(updateBasket, false, algoExecutor.AlgoName);
            }
            else
            {
                updateBasket.LineOwnerUserId = algoExecutor.UserId;
                strBleInfo = $"{algoExecutor.BasketOrderId}-{algoExecutor.LineOrderId}";
                AlgoRequestHndler.ModifyExtAlgoLineUnderLine(updateBasket, true, algoExecutor.AlgoName);
            }
            AlgoPluginStore.uftactions.ShowToastMessage("Request sent to Modify AlgoLine for BLU Id : " + strBleInfo, (int)LogMsgType.Info, false);
        }

        /// <summary>
        /// Line or underline is chosen from algoBluType, and the message uses curBluInfo ids. Both
        /// come from the window's current state rather than from the executor.
        /// </summary>
        private void CreateAlgoLineOrUndLine(teaAlgoExecutor algoExecutor)
        {
            if (algoExecutor == null)
                return;
            string strBleInfo = string.Empty;
            BasketOrderParams addBasket = new BasketOrderParams();
            addBasket.TradingSymbol = algoExecutor.TradingSymbol;
            addBasket.ExchSeg = algoExecutor.ExchSeg;
            addBasket.Segment = algoExecutor.Segment;
            addBasket.TransType = algoExecutor.TransType;
            addBasket.QtyToFill = algoExecutor.TotalOrdQty;
            addBasket.PriceToFill = algoExecutor.PriceToFill;
            addBasket.AcctId = algoExecutor.AcctId;
            addBasket.UserId = algoExecutor.UserId;
            addBasket.BasketOrderId = algoExecutor.BasketOrderId;
            addBasket.ExecutionMode = "M";
            addBasket.OrdSrc = "TT";
            addBasket.Extalgoexec = algoExecutor;
            AlgoDataHelper.UpdateTimeStamp(addBasket);
            if (algoBluType == BluType.Line) // Line Creation
            {
                strBleInfo = string.Format("Request sent to Create AlgoLine for BLU Id : " + curBluInfo.BasketId + "-" + curBluInfo.LineId);
                addBasket.LineOwnerUserId = algoExecutor.UserId;
                AlgoRequestHndler.CreateAlgoLine(addBasket, algoExecutor.AlgoName);
            }
            else // Under Line Creation
            {
                strBleInfo = string.Format("Request sent to Create Algo UnderLine for BLU Id : " + curBluInfo.BasketId + "-" + curBluInfo.LineId + "-" + curBluInfo.SubLineId);
                addBasket.LineOrderId = algoExecutor.LineOrderId;
                addBasket.SubLineOwnerUserId = algoExecutor.UserId;
                AlgoRequestHndler.CreateAlgoUnderLine(addBasket, algoExecutor.AlgoName);
            }

            AlgoPluginStore.uftactions.ShowToastMessage(strBleInfo, (int)LogMsgType.Info, false);
        }
        /// <summary>
        /// Reuses curBluInfo.args as the basket params and attaches only the extern executor.
        /// </summary>
        private void CreateAlgoBasket(teaAlgoExecutor algoExecutor)
        {
            if (algoExecutor == null)
                return;

            BasketOrderParams basketParams = curBluInfo.args as BasketOrderParams;
            if (basketParams == null)
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Basket Info not loaded!", IconType.Warning);
                return;
            }

            basketParams.Extalgoexec = algoExecutor;
            AlgoRequestHndler.CreateAlgoBasket(basketParams, algoExecutor.AlgoName);
        }
        #endregion Extern Algo
    }
}
