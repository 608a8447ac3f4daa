/*
 * Holds the editable state of the algorithm-definition screen and converts it to and from
 * AlgoDefinition messages. Option rows for placement, general and modify/cancel rules live in
 * three observable collections and in optionlistMap, keyed by field name. Per-exchange IDs sit in
 * exchLvlPref, and per-field execution parameters sit in the static algoExeSettings dictionary.
 * Loading runs LoadAlgo, then ResetAlgoDefinitionList, then LoadParentParams. Saving runs
 * ReadUIFillExecutorParam, which reads the form back, checks the mandatory exchange IDs and hands
 * the result to AlgoRequestHndler. InitializeAlgoOptionList must run before any reset or load, and
 * bDisableLoad stops the chained setters from re-entering a load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using AlgoPlugin.Store;
using NorenPlugin;
using OmsProtos;
using DevExpress.Mvvm.DataAnnotations;

namespace AlgoPlugin
{
    public class AlgoEditorVModel : AlgoData
    {
        #region Variables
        /// <summary>
        /// Set to true by the first InitializeAlgoOptionList call, so every later call returns at
        /// once. A second pass would re-add every row, and the first repeated field name would make
        /// Dictionary.Add in AddToSettingsList throw. The field is public, so code outside the
        /// class can read or clear it.
        /// </summary>
        public bool bInit = false;



        /// <summary>
        /// Holds the six exchange rows that InitializeAlgoOptionList adds. SetGetAlgoIdCat matches
        /// rows only by their exchName text, so a row with any other name is never loaded from or
        /// written to a definition.
        /// </summary>
        private ObservableCollection<AlgoExchLvlPref> p_exchLvlPref;

        /// <summary>
        /// Holds the four requirement choices shown for each execution parameter.
        /// UpdateFieldRequirement turns these exact strings into the field-set codes 0 to 3, and
        /// GetSelectedOption turns the codes back into the strings. A spelling change here must be
        /// made in both of those methods as well.
        /// </summary>
        private ObservableCollection<string> p_fieldOptions;
        /// <summary>
        /// Holds the display rows for the execution parameters. InitializeChildParams fills it
        /// once, from the constructor.
        /// </summary>
        private ObservableCollection<AlgoChildParams> p_algoChildParams;
        /// <summary>
        /// The execution-parameter row that ClearExeItem and ToggleChkState act on. Both do nothing
        /// while it is null.
        /// </summary>
        private AlgoChildParams p_selectedExeItem;
        /// <summary>
        /// The Init group of option rows. AddToSettingsList appends to this collection, the General
        /// collection or the ModCancel collection, according to the row's prefGroup.
        /// </summary>
        private ObservableCollection<AlgoOptionList> p_algoSettingInit;
        private ObservableCollection<AlgoOptionList> p_algoSettingGeneral;
        private ObservableCollection<AlgoOptionList> p_algoSettingModCancel;
        /// <summary>
        /// Maps a parameter name to its AlgoChildParams and is shared by every instance because it
        /// is static. Nothing in this class adds entries. LoadExecutionSettings and
        /// ReadExecutionSettings look up each name with the indexer, so any name they use that is
        /// missing here throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, AlgoChildParams> algoExeSettings =
            new Dictionary<string, AlgoChildParams>();
        /// <summary>
        /// Maps each option-row name to the same AlgoOptionList object held in one of the three
        /// group collections. A change made through this map therefore shows in the bound group
        /// list. Names are added in AddToSettingsList, and every later lookup uses the exact same
        /// text.
        /// </summary>
        private Dictionary<string, AlgoOptionList> optionlistMap;

        /// <summary>
        /// The command fields below are assigned once in the constructor, and the matching
        /// properties expose them to the view.
        /// </summary>
        private RelayCommand p_cmdDefBtnClk;
        private RelayCommand p_cmdDeleteAlgo;
        private RelayCommand p_cmdResetEditor;
        private RelayCommand p_cmdOpenOrdEntry;
        private RelayCommand p_cmdEditDistribution;
        private RelayCommand p_cmdCopyDef;
        private RelayCommand p_cmdClearDef;
        private RelayCommand p_cmdPasteDef;
        private RelayCommand p_cmdClearExeItem;
        private RelayCommand p_cmdToggleChkState;
        private RelayCommand p_cmdAddAlgoVar;
        private DevExpress.Mvvm.DelegateCommand<object> p_cmdClearItem;
        /// <summary>
        /// Backing field of selectedAlgo. It is public, so writing it directly skips the setter's
        /// mode reload, definition fetch and link update.
        /// </summary>
        public string p_selectedAlgo;
        private ObservableCollection<string> p_srcAlgoModes;
        /// <summary>
        /// Lists the exchanges whose algo ID must be filled in before saving. While the list is
        /// empty, CheckIfMandAlgoIdsSet requires an ID for every enabled exchange instead.
        /// </summary>
        public List<string> mandExchWithId;
        /// <summary>
        /// The definition captured by the last successful copy. Pasting reads it without clearing
        /// it, so one copy can be pasted any number of times until the next copy replaces it.
        /// </summary>
        private AlgoDefinition copyDef;
        /// <summary>
        /// True only while LoadAlgo is running. It stops the selectedAlgoMode setter from starting
        /// a second load when LoadAlgo sets the variant, and it stops the bModAlgo setter from
        /// reloading the variant list in the middle of a load.
        /// </summary>
        private bool bDisableLoad;
        private string p_textAlgoName;
        private bool p_bModAlgo;
        /// <summary>
        /// Starts as "Create" to match the initial create mode (bModAlgo false). The bModAlgo
        /// setter switches it between "Create" and "Update".
        /// </summary>
        private string p_addUpdatebtnTxt = "Create";

        /// <summary>
        /// Starts collapsed. It is shown only when an algorithm in modify mode has fewer or more
        /// than three stored variants.
        /// </summary>
        private Visibility p_showAddVarLink = Visibility.Collapsed;

        /// <summary>
        /// Backing field of selectedAlgoMode. It is public, so assigning it directly skips the
        /// automatic load in the setter.
        /// </summary>
        public string p_selectedAlgoMode = string.Empty;
        #endregion


        #region Properties

        /// <summary>
        /// Each property below follows the same pattern: an unchanged value returns early without
        /// raising OnPropertyChanged. Collections and commands are compared with Equals, which is
        /// reference equality for these types. Assigning a new collection with the same contents
        /// therefore still raises a notification.
        /// </summary>
        public ObservableCollection<AlgoExchLvlPref> exchLvlPref
        {
            get => p_exchLvlPref;
            set
            {
                if (Equals(p_exchLvlPref, value)) return;
                p_exchLvlPref = value;
                OnPropertyChanged("exchLvlPref");
            }
        }



        public ObservableCollection<string> fieldOptions
        {
            get => p_fieldOptions;
            set
            {
                if (Equals(p_fieldOptions, value)) return;
                p_fieldOptions = value;
                OnPropertyChanged("fieldOptions");
            }

        }
        public ObservableCollection<AlgoChildParams> algoChildParams
        {
            get => p_algoChildParams;
            set
            {
                if (Equals(p_algoChildParams, value)) return;
                p_algoChildParams = value;
                OnPropertyChanged("algoChildParams");
            }
        }

        public AlgoChildParams selectedExeItem
        {
            get => p_selectedExeItem;
            set
            {
                if (Equals(p_selectedExeItem, value)) return;
                p_selectedExeItem = value;
                OnPropertyChanged("selectedExeItem");
            }
        }
        public ObservableCollection<AlgoOptionList> algoSettingInit
        {
            get => p_algoSettingInit;
            set
            {
                if (Equals(p_algoSettingInit, value)) return;
                p_algoSettingInit = value;
                OnPropertyChanged("algoSettingInit");
            }
        }

        public ObservableCollection<AlgoOptionList> algoSettingGeneral
        {
            get => p_algoSettingGeneral;
            set
            {
                if (Equals(p_algoSettingGeneral, value)) return;
                p_algoSettingGeneral = value;
                OnPropertyChanged("algoSettingGeneral");
            }
        }

        public ObservableCollection<AlgoOptionList> algoSettingModCancel
        {
            get => p_algoSettingModCancel;
            set
            {
                if (Equals(p_algoSettingModCancel, value)) return;
                p_algoSettingModCancel = value;
                OnPropertyChanged("algoSettingModCancel");
            }
        }

        public RelayCommand cmdDefBtnClk
        {
            get => p_cmdDefBtnClk;
            set
            {
                if (Equals(p_cmdDefBtnClk, value)) return;
                p_cmdDefBtnClk = value;
                OnPropertyChanged("cmdDefBtnClk");
            }
        }
        public RelayCommand cmdDeleteAlgo
        {
            get => p_cmdDeleteAlgo;
            set
            {
                if (Equals(p_cmdDeleteAlgo, value)) return;
                p_cmdDeleteAlgo = value;
                OnPropertyChanged("cmdDeleteAlgo");
            }
        }

        public RelayCommand cmdResetEditor
        {
            get => p_cmdResetEditor;
            set
            {
                if (Equals(p_cmdResetEditor, value)) return;
                p_cmdResetEditor = value;
                OnPropertyChanged("cmdResetEditor");
            }
        }

        public RelayCommand cmdOpenOrdEntry
        {
            get => p_cmdOpenOrdEntry;
            set
            {
                if (Equals(p_cmdOpenOrdEntry, value)) return;
                p_cmdOpenOrdEntry = value;
                OnPropertyChanged("cmdOpenOrdEntry");
            }
        }
        public RelayCommand cmdEditDistribution
        {
            get => p_cmdEditDistribution;
            set
            {
                if (Equals(p_cmdEditDistribution, value)) return;
                p_cmdEditDistribution = value;
                OnPropertyChanged("cmdEditDistribution");
            }
        }
        public RelayCommand cmdCopyDef
        {
            get => p_cmdCopyDef;
            set
            {
                if (Equals(p_cmdCopyDef, value)) return;
                p_cmdCopyDef = value;
                OnPropertyChanged("cmdCopyDef");
            }
        }
        public RelayCommand cmdClearDef
        {
            get => p_cmdClearDef;
            set
            {
                if (Equals(p_cmdClearDef, value)) return;
                p_cmdClearDef = value;
                OnPropertyChanged("cmdClearDef");
            }
        }
        public RelayCommand cmdPasteDef
        {
            get => p_cmdPasteDef;
            set
            {
                if (Equals(p_cmdPasteDef, value)) return;
                p_cmdPasteDef = value;
                OnPropertyChanged("cmdPasteDef");
            }
        }
        public RelayCommand cmdClearExeItem
        {
            get => p_cmdClearExeItem;
            set
            {
                if (Equals(p_cmdClearExeItem, value)) return;
                p_cmdClearExeItem = value;
                OnPropertyChanged("cmdClearExeItem");
            }
        }
        public RelayCommand cmdToggleChkState
        {
            get => p_cmdToggleChkState;
            set
            {
                if (Equals(p_cmdToggleChkState, value)) return;
                p_cmdToggleChkState = value;
                OnPropertyChanged("cmdToggleChkState");
            }
        }
        public RelayCommand cmdAddAlgoVar
        {
            get => p_cmdAddAlgoVar;
            set
            {
                if (Equals(p_cmdAddAlgoVar, value)) return;
                p_cmdAddAlgoVar = value;
                OnPropertyChanged("cmdAddAlgoVar");
            }
        }
        public DevExpress.Mvvm.DelegateCommand<object> cmdClearItem
        {
            get => p_cmdClearItem;
            set
            {
                if (Equals(p_cmdClearItem, value)) return;
                p_cmdClearItem = value;
                OnPropertyChanged("cmdClearItem");
            }
        }
        /// <summary>
        /// Compares ordinally, so the side effects below run only when the algorithm name really
        /// changes, including a change in letter case.
        /// </summary>
        public string selectedAlgo
        {
            get => p_selectedAlgo;
            set
            {
                if (string.Equals(p_selectedAlgo, value, StringComparison.Ordinal)) return;
                p_selectedAlgo = value;
                OnPropertyChanged("selectedAlgo");


                // A null or empty selection only raises the notification. It leaves the variant
                // list and the link as they were, which is why DeleteAlgo clears srcAlgoModes
                // itself.
                if (string.IsNullOrEmpty(p_selectedAlgo) == false)
                {
                    // Builds the variant list from the current mode. In modify mode the list holds
                    // the stored variants and the first one is selected. Through the
                    // selectedAlgoMode setter, that variant is loaded at once if the store already
                    // holds it.
                    LoadAlgoModes(!bModAlgo, p_selectedAlgo, true);

                    // Asks for every variant of the algorithm when none is held locally yet. The
                    // form is filled later, once those definitions arrive.
                    if (AlgoPluginStore.IsAlgoDefLoadedAnyVar(p_selectedAlgo) == false)
                    {
                        AlgoRequestHndler.GetAlgoInfoAllVar(p_selectedAlgo, true);
                    }

                    // An algorithm can have at most the three variants Aggressive, Passive and
                    // Normal. The add-variant link is shown whenever the stored count is not
                    // three. For example, an algorithm stored only as Aggressive and Normal has a
                    // count of 2, so the link appears.
                    if (AlgoPluginStore.GetAvailVarForAlgo(p_selectedAlgo).Count != 3)
                        showAddVarLink = Visibility.Visible;
                    else
                        showAddVarLink = Visibility.Collapsed;
                }
            }
        }

        public ObservableCollection<string> srcAlgoModes
        {
            get => p_srcAlgoModes;
            set
            {
                if (Equals(p_srcAlgoModes, value)) return;
                p_srcAlgoModes = value;
                OnPropertyChanged("srcAlgoModes");
            }
        }
        public string textAlgoName
        {
            get => p_textAlgoName;
            set
            {
                if (string.Equals(p_textAlgoName, value, StringComparison.Ordinal)) return;
                p_textAlgoName = value;
                OnPropertyChanged("textAlgoName");
            }
        }

        public string addUpdatebtnTxt
        {
            get => p_addUpdatebtnTxt;
            set
            {
                if (string.Equals(p_addUpdatebtnTxt, value, StringComparison.Ordinal)) return;
                p_addUpdatebtnTxt = value;
                OnPropertyChanged("addUpdatebtnTxt");
            }
        }

        public Visibility showAddVarLink
        {
            get => p_showAddVarLink;
            set
            {
                if (p_showAddVarLink == value) return;
                p_showAddVarLink = value;
                OnPropertyChanged("showAddVarLink");
            }
        }

        public string selectedAlgoMode
        {
            get => p_selectedAlgoMode;
            set
            {
                if (string.Equals(p_selectedAlgoMode, value, StringComparison.Ordinal)) return;
                p_selectedAlgoMode = value;
                OnPropertyChanged("selectedAlgoMode");

                // Returns during LoadAlgo, which sets this property from the definition it is
                // loading. Without this check that assignment would call LoadAlgo again for the
                // same variant.
                if (bDisableLoad) return;
                // In create mode the chosen variant names the variant to be created, so there is
                // nothing to load.
                if (bModAlgo == false) return;

                // Loads only a variant that is already in the store. If it is not there, the form
                // keeps its current contents.
                if (string.IsNullOrEmpty(p_selectedAlgoMode) == false
                    && AlgoPluginStore.IsAlgoDefLoaded(selectedAlgo, p_selectedAlgoMode))
                {
                    LoadAlgo(selectedAlgo, p_selectedAlgoMode);
                }
            }
        }

        public bool bModAlgo
        {
            get => p_bModAlgo;
            set
            {
                if (p_bModAlgo == value) return;
                p_bModAlgo = value;
                OnPropertyChanged("bModAlgo");
                // Clears the typed name on every switch between create and modify mode.
                textAlgoName = string.Empty;
                // During LoadAlgo the rest is skipped, so the variant list, the button text and
                // the link stay as they are.
                if (bDisableLoad) return;
                // The backing field is already updated at this point, so when LoadAlgoModes
                // selects the first variant, the selectedAlgoMode setter sees the new mode. In
                // modify mode that selection loads the variant. In create mode the three fixed
                // variants are listed.
                LoadAlgoModes(!p_bModAlgo, selectedAlgo, true);

                if (p_bModAlgo)
                {
                    addUpdatebtnTxt = "Update";
                    if (string.IsNullOrEmpty(selectedAlgo) == false && AlgoPluginStore.GetAvailVarForAlgo(selectedAlgo).Count != 3)
                        showAddVarLink = Visibility.Visible;
                    else
                        showAddVarLink = Visibility.Collapsed;
                    // The editor window may not exist yet. In modify mode the name box is
                    // re-enabled, which undoes the lock that AlgoVarCreationMode applies when
                    // adding a variant.
                    if (AlgoPluginStore.algoEditor != null)
                        AlgoPluginStore.algoEditor.txtBoxAlgoName.IsEnabled = true;
                }
                else
                {
                    // Create mode hides the add-variant link and leaves the name box's enabled
                    // state as it was.
                    showAddVarLink = Visibility.Collapsed;
                    addUpdatebtnTxt = "Create";
                }
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Creates every collection before LoadAlgoModes runs, because that method clears
        /// srcAlgoModes. The option rows are not built here, so InitializeAlgoOptionList must be
        /// called before any reset or load. The final call lists Aggressive, Passive and Normal and
        /// selects Aggressive. Since bModAlgo is false, that selection loads nothing.
        /// </summary>
        public AlgoEditorVModel()
        {
            algoSettingInit = new ObservableCollection<AlgoOptionList>();
            algoSettingGeneral = new ObservableCollection<AlgoOptionList>();
            algoSettingModCancel = new ObservableCollection<AlgoOptionList>();
            exchLvlPref = new ObservableCollection<AlgoExchLvlPref>();
            srcAlgoModes = new ObservableCollection<string>();
            algoChildParams = new ObservableCollection<AlgoChildParams>();
            optionlistMap = new Dictionary<string, AlgoOptionList>();
            mandExchWithId = new List<string>();

            cmdDefBtnClk = new RelayCommand(defaultBtnClick);
            cmdDeleteAlgo = new RelayCommand(DeleteAlgo);
            cmdResetEditor = new RelayCommand(() => ResetWindow(true));
            cmdOpenOrdEntry = new RelayCommand(OpenAlgoOrdEntry);
            cmdEditDistribution = new RelayCommand(OpenEditDistributions);
            cmdCopyDef = new RelayCommand(() => CopyPasteDef(true));
            cmdPasteDef = new RelayCommand(() => CopyPasteDef(false));
            cmdClearDef = new RelayCommand(ClearDefUI);
            cmdClearExeItem = new RelayCommand(ClearExeItem);
            cmdToggleChkState = new RelayCommand(ToggleChkState);
            cmdAddAlgoVar = new RelayCommand(AddAlgoVarClick);
            cmdClearItem = new DevExpress.Mvvm.DelegateCommand<object>(ClearListItem);

            InitializeChildParams();
            fieldOptions = new ObservableCollection<string>()
                {"Required","Optional","Fixed Value","Not Required"};
            LoadAlgoModes(true, string.Empty, true);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Receives the row from the view as the command parameter. A null parameter or an object
        /// that is not an AlgoOptionList is ignored, and a matching row is handed to its own
        /// ResetParams.
        /// </summary>
        private void ClearListItem(object obj)
        {
            if (obj == null) return;
            AlgoOptionList row = obj as AlgoOptionList;
            if (row == null) return;
            row.ResetParams();
        }


        /// <summary>
        /// Copy builds a full definition with an empty algorithm name, so it goes through the same
        /// checks as saving: Fixed Value fields need values and mandatory exchange IDs must be
        /// present. If a check fails, that check's own error is shown first and then "Copy Failed".
        /// Paste changes only the form fields. The selected algorithm, variant and create or modify
        /// mode stay unchanged.
        /// </summary>
        private void CopyPasteDef(bool bIsCopy)
        {
            if (bIsCopy)
            {
                AlgoDefinition nDef = ReadUIFillExecutorParam(string.Empty);
                if (nDef == null)
                {
                    AlgoPluginStore.uftactions.ShowToastMessage("Copy Failed", 3, false);
                }
                else
                {
                    copyDef = nDef;
                }
            }
            else
            {
                if (copyDef == null)
                {
                    AlgoPluginStore.uftactions.ShowToastMessage("Clipboard is Empty", 3, false);
                }
                else
                {
                    // The form is reset first because LoadParentParams writes only the fields
                    // present in the copied definition. Without the reset, values already on the
                    // form would remain wherever the copy has no value.
                    ResetAlgoDefinitionList();
                    LoadParentParams(copyDef);
                }
            }
        }

        /// <summary>
        /// Clears the name, option rows, exchange IDs and every execution parameter. In modify mode
        /// the AlgoVarCreationMode call returns at once. In create mode it unlocks the name box and
        /// restores the three variants.
        /// </summary>
        private void ClearDefUI()
        {
            AlgoVarCreationMode(string.Empty);
            textAlgoName = string.Empty;
            ResetAlgoDefinitionList();
            // Puts every execution parameter back to the state LoadExecutionSettings starts from:
            // not required, option "Not Required" and empty value.
            foreach (var item in algoExeSettings)
            {
                if (item.Key == null) continue;
                item.Value.bIsRequired = false;
                item.Value.SelectedOption = "Not Required";
                item.Value.fieldValue = string.Empty;
            }
        }

        /// <summary>
        /// Requires InitializeAlgoOptionList to have run. ApplyDefValParentParams looks up six rows
        /// by name and would throw KeyNotFoundException on an empty map. After the clear, those six
        /// rows get their default choices again, so a reset form is not completely blank. All
        /// exchange IDs and categories are emptied as well.
        /// </summary>
        public void ResetAlgoDefinitionList()
        {
            foreach (var _aod in optionlistMap)
            {
                if (_aod.Value == null) continue;
                // An index of -1 marks the row as unchosen, and ReadUIFillExecutorParam leaves
                // unchosen list rows out of the definition it builds.
                _aod.Value.SelectedOption = string.Empty;
                _aod.Value.selectedIndex = -1;
                _aod.Value.textValue = string.Empty;
            }
            ApplyDefValParentParams();
            foreach (var element in exchLvlPref)
            {
                element.exchID = string.Empty;
                element.exchCat = string.Empty;
            }
        }



        /// <summary>
        /// Turns the selected execution parameter off and clears its value, the same way ClearDefUI
        /// treats every parameter.
        /// </summary>
        private void ClearExeItem()
        {
            if (selectedExeItem == null) return;
            selectedExeItem.bIsRequired = false;
            selectedExeItem.SelectedOption = "Not Required";
            selectedExeItem.fieldValue = string.Empty;
        }

        /// <summary>
        /// Flips the parameter between "Required" and "Not Required" and always clears the value.
        /// For example, a row set to "Optional" with bIsRequired false becomes "Required" with an
        /// empty value. Any "Optional" or "Fixed Value" choice is lost on toggle.
        /// </summary>
        private void ToggleChkState()
        {
            if (selectedExeItem == null) return;
            selectedExeItem.bIsRequired = !selectedExeItem.bIsRequired;
            selectedExeItem.SelectedOption = selectedExeItem.bIsRequired ? "Required" : "Not Required";
            selectedExeItem.fieldValue = string.Empty;
        }

        /// <summary>
        /// Builds every option row exactly once and then applies the default choices. Rows appear
        /// in the order of these calls. Their names are the keys that LoadAlgoDef,
        /// ReadUIFillExecutorParam and ApplyDefValParentParams look up, so a renamed row must be
        /// renamed in all of them.
        /// </summary>
        public void InitializeAlgoOptionList()
        {
            if (bInit == true)
                return;
            bInit = true;
            // ordMaster stays null when the host returns no order types. AddToSettingsList then
            // makes "Order Type" a free-text row (type 2). If types are returned but "LMT" is not
            // among them, the list is empty and the row is a choice row with nothing to choose.
            List<string> ordMaster = null;
            if (AlgoPluginStore.uftactions.GetOrderTypes() != null)
            {
                ordMaster = new List<string>();
                List<string> orderTypes = AlgoPluginStore.uftactions.GetOrderTypes();
                if (orderTypes != null && orderTypes.Contains("LMT"))
                {
                    // "LMT IOC" is offered only together with "LMT". It is saved as price type "I"
                    // and shown again as "LMT IOC" on load.
                    ordMaster.Add("LMT");
                    ordMaster.Add(AlgoConstant.UI_LIOC);
                }
            }


            // The exchange rows. SetGetAlgoIdCat and CheckIfMandAlgoIdsSet recognise exactly these
            // six names.
            exchLvlPref.Add(new AlgoExchLvlPref("NSE"));
            exchLvlPref.Add(new AlgoExchLvlPref("BSE"));
            exchLvlPref.Add(new AlgoExchLvlPref("NFO"));
            exchLvlPref.Add(new AlgoExchLvlPref("BFO"));
            exchLvlPref.Add(new AlgoExchLvlPref("CDS"));
            exchLvlPref.Add(new AlgoExchLvlPref("BCD"));

            AddToSettingsList("Qty Based", AlgoConstant.prefGroup.Init, "Defines which type of algo is used for execution",
                    new List<string>() { "Fixed", "BBQ/BSQ", "Fixed-BBQ/BSQ", "TBQ/TSQ", "Fixed-TBQ/TSQ",
                        "VWAP", "TWAP", "TWAPMIN", "MarketVolume", "Price Spread", "TWAPPOV", "PDS", "TWAPPB", "Block DS" ,"TBERG"},
                    false, false);
            AddToSettingsList("Place Order Event", AlgoConstant.prefGroup.Init, "Defines based on which event the order to be placed",
                new List<string>() { "Tick", "Timer", "Fill", "Order Ack" }, false, false);
            AddToSettingsList("Place OrderTick Type", AlgoConstant.prefGroup.Init, "Used to mention the Tick Type when event is Tick",
                new List<string>() { "BB/BS", "Volume", "LTP" }, false, false);
            AddToSettingsList("Timer Value", AlgoConstant.prefGroup.Init, "Used to mention the Timer when event is Timer", null, false, false);
            AddToSettingsList("VWAP Timer Value", AlgoConstant.prefGroup.Init, "Used to mention the VWAP  Timer when event is Timer(VWAPALGO)", null, false, false);
            AddToSettingsList("Disc Qty %", AlgoConstant.prefGroup.Init, "Defines the qty to be disclosed to market (0)", null, false, false);
            AddToSettingsList("Qty Randomize %", AlgoConstant.prefGroup.Init, "Defines the qty to be  randomized for each order placed initially ,used specifically with TWAP algo.(0)", null, false, false);
            AddToSettingsList("Price Based", AlgoConstant.prefGroup.Init, "Used to mention the Price at which order to be placed",
                new List<string>() { "Fixed", "Xsite", "Same-Xsite", "Same", "Mid", "At LTP", "Price Spread ", "Market Depth", "Same-Market Depth" }, false, false);
            AddToSettingsList("Price Offset Based", AlgoConstant.prefGroup.Init, "Used to mention the Price Offset Based on to be on Absolute Value or Tick",
               new List<string>() { "Absolute", "Tick" }, false, false);
            AddToSettingsList("Price Offset", AlgoConstant.prefGroup.Init, "Used to mention the offset (In Paisa) at which order to be placed used only when Price Offset Type is mentioned", null, false, false);
            AddToSettingsList("PriceOffset Type", AlgoConstant.prefGroup.Init, "Used to mention the" +
                "offset  at which order to be placed , used only when Price Offset is mentioned", new List<string>() { "Aggressive", "Passive" }, false, false);
            AddToSettingsList("Price Offset 2", AlgoConstant.prefGroup.Init, "Used to mention the offset (In Paisa) at which order to be placed used only when Price Offset Type is mentioned", null, false, false);
            AddToSettingsList("PriceOffset Type 2", AlgoConstant.prefGroup.Init, "Used to mention the" +
                "offset  at which order to be placed , used only when Price Offset is mentioned", new List<string>() { "Aggressive", "Passive" }, false, false);
            // Passes the order-type list built above, which may be null or empty, as described
            // where it is built.
            AddToSettingsList("Order Type", AlgoConstant.prefGroup.Init, "Defines  the type of orders to be placed by the algo", ordMaster, false, false);
            AddToSettingsList("Protection Based", AlgoConstant.prefGroup.Init, "Protection Pirce to be considered for algos used  only when Protection % is mentioned",
                   new List<string>() { "LTP", "BB/BS", "Arrival", "PrevClose", "ATP", "FOTP" }, false, false);
            AddToSettingsList("Protection %", AlgoConstant.prefGroup.Init, "Protection Percenatge for algos,  used  only when Protection Based  is mentioned", null, false, false);
            AddToSettingsList("Protection-SP %", AlgoConstant.prefGroup.Init, "Protection Percenatge for algos placed for Spread Scrips,Used only when Protection Based is mentioned", null, false, false);
            AddToSettingsList("Trigger Condition", AlgoConstant.prefGroup.Init, "Used to mention the Trigger Condition for  volume based + weighted Average  concept",
                   new List<string>() { "Higher than TP", "Lower than TP" }, false, false);
            AddToSettingsList("Offset Time (In sec)", AlgoConstant.prefGroup.Init, "Used to define the Offset Time (in seconds) for placing last slice of TWAP algo (O)", null, false, false);
            AddToSettingsList("Arrival Price %", AlgoConstant.prefGroup.General, "Defines % from arrival price  which if  breached the algo will pause(0) can be used with any algo", null, false, false);
            AddToSettingsList("Arrival Price-SP %", AlgoConstant.prefGroup.General, "Defines % from arrival price for Spread Scrips,which if  breached the algo will pause(0) can be used with any algo", null, false, false);
            AddToSettingsList("Include Self Volume", AlgoConstant.prefGroup.General, "Defines algo volume to be  included or excluded for placement of orders (0) can be used with any algo", new List<string>() { "Yes", "No" }, false, false);
            AddToSettingsList("Cancel On Suspend", AlgoConstant.prefGroup.General, "Defines if open orders placed  to be cancelled or not when algo line is suspended(0)", new List<string>() { "Yes", "No" }, false, false);
            AddToSettingsList("Volume Based On", AlgoConstant.prefGroup.General, "Used for Volume Based algos only and is used to mention the exchange of which volume needs to be considered for execution", new List<string>() { "SAME", "NSE", "BSE", "BOTH" },
                  false, false);
            AddToSettingsList("Volume Above Limit", AlgoConstant.prefGroup.General, "Used for Volume Based algos only and is used to mention if the volume above limit price to be considered or ignored for execution", new List<string>() { "Yes", "No" }, false, false);
            AddToSettingsList("Volume SP", AlgoConstant.prefGroup.General, "Used for Volume Based algo for Spread Scrips,If enabled the algo will consider half the MKT Volume", new List<string>() { "Yes", "No" }, false, false);
            AddToSettingsList("Protection % On LMT", AlgoConstant.prefGroup.General, "Defines if protection % to be applied for Limit Orders or not", new List<string>() { "Yes", "No" }, false, false);
            AddToSettingsList("Modify Tries", AlgoConstant.prefGroup.ModCancelOrd, "Number of tries the open orders needs to be modified", null, false, false);
            AddToSettingsList("Modify Order Event", AlgoConstant.prefGroup.ModCancelOrd, "Defines the event based on which the open order to be modified",
               new List<string>() { "Tick", "Timer", "Partial Fill" }, false, false);
            AddToSettingsList("Modify OrderTick Type", AlgoConstant.prefGroup.ModCancelOrd, "Tick Type when event is Tick to modify the open orders",
                new List<string>() { "BB/BS", "Volume", "LTP" }, false, false);
            AddToSettingsList("ModifyTimer Value", AlgoConstant.prefGroup.ModCancelOrd, "Timer when event is Timer to modify the open orders", null, false, false);
            AddToSettingsList("Modify Fill %", AlgoConstant.prefGroup.ModCancelOrd, "Percenatge fill  to modify the open orders", null, false, false);
            AddToSettingsList("Modify Price Based", AlgoConstant.prefGroup.ModCancelOrd, "Price at which order to be modified",
                new List<string>() { "Xsite", "Same", "Mid", "At LTP", "Market Depth", "Same-Lower" }, false, false);
            AddToSettingsList("Modify PriceOffset Based", AlgoConstant.prefGroup.ModCancelOrd, "Used to mention the Price Offset Based on to be on Absolute Value or Tick while modifying the order",
               new List<string>() { "Absolute", "Tick" }, false, false);
            AddToSettingsList("Modify Price Offset", AlgoConstant.prefGroup.ModCancelOrd, "offset (In Paisa) to  which order to be modified  used only when Modify Price Offset Type is mentioned", null, false, false);
            AddToSettingsList("Modify PriceOffset Type", AlgoConstant.prefGroup.ModCancelOrd, "offset type to  which order to be modified  used only when Modify Price Offset  is mentioned",
                new List<string>() { "Aggressive", "Passive" }, false, false);
            AddToSettingsList("Final Order event", AlgoConstant.prefGroup.ModCancelOrd, "Final action on the open order on last modification ",
                new List<string>() { "No Action", "Cancel Order", "Modify Price Max", "Modify to MPP", "Modify Xsite", "Modify Same", "Modify Mid", "Modify Market Depth", "Modify to Same-Lower", "Cancel NonTraded Orders" }, false, false);
            AddToSettingsList("MPP %", AlgoConstant.prefGroup.ModCancelOrd, "Used to define the MPP% , if final order event is selected as Modify to MPP", null, false, false);
            AddToSettingsList("MPP-SP %", AlgoConstant.prefGroup.ModCancelOrd, "Used to define the MPP% for Spread Scrips,if final order event is selected as Modify to MPP", null, false, false);
            AddToSettingsList("CancelTimer Value", AlgoConstant.prefGroup.ModCancelOrd, "Defines timer post which the open order to be cancelled(0)", null, false, false);
            AddToSettingsList("Final Event Timer", AlgoConstant.prefGroup.ModCancelOrd, "Defines timer post which the open order to be modified to condition set in Final Order Event", null, false, false);
            AddToSettingsList("End Modify Tries", AlgoConstant.prefGroup.ModCancelOrd, "Defines Number of tries the open orders needs to be modified after algo End Time has Lapsed", null, false, false);
            AddToSettingsList("End Modify Order Event", AlgoConstant.prefGroup.ModCancelOrd, "Defines the event based on which the open order to be modified after algo End Time has Lapsed",
               new List<string>() { "Tick", "Timer" }, false, false);
            AddToSettingsList("End Modify Timer Value", AlgoConstant.prefGroup.ModCancelOrd, "Timer when event is Timer to modify the open orders after algo  End Time has Lapsed", null, false, false);
            AddToSettingsList("End Modify Tick Type", AlgoConstant.prefGroup.ModCancelOrd, "Tick Type when event is Tick to modify the open orders after algo  End Time has Lapsed",
               new List<string>() { "BB/BS", "Volume", "LTP" }, false, false);
            // Runs only after all rows exist, because it looks up six of them by name.
            ApplyDefValParentParams();
        }

        /// <summary>
        /// Registers every execution parameter with its display group, data type, help text and,
        /// for some, a fixed choice list. The choice lists start with an empty entry so the row can
        /// be left blank. A blank value is never written to the executor (see IsAlgoFieldRequired).
        /// </summary>
        private void InitializeChildParams()
        {
            algoChildParams.Add(new AlgoChildParams("Start Time", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Time, "Start Time to indicate when the algo to start execution"));
            algoChildParams.Add(new AlgoChildParams("End Time", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Time, "End Time to indicate when the algo to stop execution"));
            algoChildParams.Add(new AlgoChildParams("MKT Type", "Algo Execution Parameters", AlgoConstant.extFieldDataType.text, "Defines type of Market the orders to be placed and is used with BLOCK DS and Price Spread Algos", new List<string>() { string.Empty, "Normal", "PreAMO", "AMO" }));
            algoChildParams.Add(new AlgoChildParams("Slice Qty", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Qty, "Slice Qty (M)and Incognito algo(M) to mention the Slice Qty"));
            algoChildParams.Add(new AlgoChildParams("Price Range", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Price, "Price Band algo(M) to mention the Price Band"));
            algoChildParams.Add(new AlgoChildParams("POV %", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Perc, "Volume based algo -POV(M)  for mentioning the participation rate"));
            algoChildParams.Add(new AlgoChildParams("Arrival Price %", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Perc, "Defines % from arrival price which if breached the algo will pause,can be used with any algo"));
            algoChildParams.Add(new AlgoChildParams("Pro Rata %", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Dbl, "ProRata(M) based algo - POV ,TWAP with MAXPOV to mention Prorata %"));
            algoChildParams.Add(new AlgoChildParams("Trigger Price", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Price, "Combination of TWAP and POV -Trigger Price has  to be mentioned"));
            algoChildParams.Add(new AlgoChildParams("Exposure Price", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Price, "Exposure Price  for Incognito Algo(M)  limit  price for day order"));
            algoChildParams.Add(new AlgoChildParams("Max POV Price", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Price, "TWAP/VWAP algo for mentioning the Reference Price when used with MAX POV1(%)"));
            algoChildParams.Add(new AlgoChildParams("Max POV %", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Perc, "TWAP/VWAP algo for mentioning the participation rate"));
            algoChildParams.Add(new AlgoChildParams("Min POV %", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Perc, "TWAPMIN algo for mentioning the participation rate (mandate field)"));
            algoChildParams.Add(new AlgoChildParams("Max POV1 %", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Perc, "TWAP/VWAP algo for mentioning the Participation rate1"));
            algoChildParams.Add(new AlgoChildParams("Liquidity Qty", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Qty, "Liquidty Qty used with Liquidity Seeker and Incognito Algo(0)"));
            algoChildParams.Add(new AlgoChildParams("Offset Qty", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Qty, "Offset Qty used with Liquidity Seeker and Incognito Algo(0)"));
            algoChildParams.Add(new AlgoChildParams("Threshold Factor", "Algo Execution Parameters", AlgoConstant.extFieldDataType.Perc, "Grab hidden liquidity used with LS,Incognito and  GID"));
            // Uses the overload that takes the data type first. Its choices come from the store's
            // distribution names as they stand when the constructor runs.
            algoChildParams.Add(new AlgoChildParams(AlgoConstant.extFieldDataType.text, "Distribution", "VWAP Parameters", "Distribution Name for VWAP Algo(M)", AlgoPluginStore.algoDistribNames));
            algoChildParams.Add(new AlgoChildParams("Price Spread", "Price Spread Parameters", AlgoConstant.extFieldDataType.Price, "Spread price  for Price Spread algo (M) "));
            algoChildParams.Add(new AlgoChildParams("Base Price", "Price Spread Parameters", AlgoConstant.extFieldDataType.Price, "Base price for slicing for  Price Spread algo (M) "));
            algoChildParams.Add(new AlgoChildParams("Initial Partc %", "IS Parameters", AlgoConstant.extFieldDataType.Dbl, "Initial Participation for IS algo(M)"));
            algoChildParams.Add(new AlgoChildParams("Min Partc %", "IS Parameters", AlgoConstant.extFieldDataType.Dbl, "MinimumParticipation for IS algo(M)"));
            algoChildParams.Add(new AlgoChildParams("Max Partc %", "IS Parameters", AlgoConstant.extFieldDataType.Dbl, "Maximum Participation for IS algo(M)"));
            algoChildParams.Add(new AlgoChildParams("Price State 1", "IS Parameters", AlgoConstant.extFieldDataType.text, "Price direction  for IS algo(M)", new List<string>() { string.Empty, "UP", "DOWN" }));
            algoChildParams.Add(new AlgoChildParams("Price Change1 %", "IS Parameters", AlgoConstant.extFieldDataType.Perc, "Price Percenatge move  for IS algo(M)"));
            algoChildParams.Add(new AlgoChildParams("Price State 2", "IS Parameters", AlgoConstant.extFieldDataType.text, "Price direction  for IS algo(M)", new List<string>() { string.Empty, "UP", "DOWN" }));
            algoChildParams.Add(new AlgoChildParams("Price Change2 %", "IS Parameters", AlgoConstant.extFieldDataType.Perc, "Price Percenatge move  for IS algo(M)"));
            algoChildParams.Add(new AlgoChildParams("Modify Partc State 1", "IS Parameters", AlgoConstant.extFieldDataType.text, "Participation direction  for IS algo(M)", new List<string>() { string.Empty, "UP", "DOWN" }));
            algoChildParams.Add(new AlgoChildParams("Modify Partc1 %", "IS Parameters", AlgoConstant.extFieldDataType.Perc, "Participation Percenatge  for IS algo(M)"));
            algoChildParams.Add(new AlgoChildParams("Modify Partc State 2", "IS Parameters", AlgoConstant.extFieldDataType.text, "Participation direction  for IS algo(M)", new List<string>() { string.Empty, "UP", "DOWN" }));
            algoChildParams.Add(new AlgoChildParams("Modify Partc2 %", "IS Parameters", AlgoConstant.extFieldDataType.text, "Participation Percenatge  for IS algo(M)"));
            algoChildParams.Add(new AlgoChildParams("GID Price 1", "Get It Done Parameters", AlgoConstant.extFieldDataType.Price, "Get It Done Price 1 can used with most algos (o)"));
            algoChildParams.Add(new AlgoChildParams("GID Price 2", "Get It Done Parameters", AlgoConstant.extFieldDataType.Price, "Get It DonePrice 2 can used with most algos (o)"));
            algoChildParams.Add(new AlgoChildParams("GID Partc %", "Get It Done Parameters", AlgoConstant.extFieldDataType.Perc, "Get It Done Participation can used with most algos (o)"));
            // Also takes its choices from the store, here the index list, read once at
            // construction.
            algoChildParams.Add(new AlgoChildParams(AlgoConstant.extFieldDataType.text, "Index Name", "Index Parameters", "This Parameter is used to mention Index which is taken as reference", AlgoPluginStore.indexList));
            algoChildParams.Add(new AlgoChildParams("Index Price Direction", "Index Parameters", AlgoConstant.extFieldDataType.text, "This Parameter is used to mention the direction of the Index", new List<string>() { string.Empty, "UP", "DOWN" }));
            algoChildParams.Add(new AlgoChildParams("Index Price", "Index Parameters", AlgoConstant.extFieldDataType.Price, "This is used to indicate the chosen Index's Spot Price and if it is breached, the algo should react accordingly"));
            algoChildParams.Add(new AlgoChildParams("DiscQty %", "Other Generic Parameters", AlgoConstant.extFieldDataType.Perc, "Disclose Qty % can used with most algos (o)"));
            algoChildParams.Add(new AlgoChildParams("Pause Qty", "Other Generic Parameters", AlgoConstant.extFieldDataType.Qty, "Pause Qty  used to pause algo and  can used with most algos (o)"));
            algoChildParams.Add(new AlgoChildParams("Pause Price", "Other Generic Parameters", AlgoConstant.extFieldDataType.Price, "Pause Price used to pause algo and can used with most algos(o)"));
            algoChildParams.Add(new AlgoChildParams("Max Qty", "Other Generic Parameters", AlgoConstant.extFieldDataType.Qty, "Max Order Qty that needs to be Sliced per order can used with most algos (o)"));
            algoChildParams.Add(new AlgoChildParams("Block Qty", "Other Generic Parameters", AlgoConstant.extFieldDataType.Qty, "Volume Based Algos (O) to mention the volume that to needs to be excluded"));
            algoChildParams.Add(new AlgoChildParams("Max Block Qty", "Other Generic Parameters", AlgoConstant.extFieldDataType.Qty, "Used in tandem with 'Block Order Qty' to mention the qty to be placed (O)"));
            algoChildParams.Add(new AlgoChildParams("Max Value", "Other Generic Parameters", AlgoConstant.extFieldDataType.Qty, "Max Order Value that needs to be Sliced per order can used with most algos (o)"));
        }

        /// <summary>
        /// Selects the default text for six yes/no-style rows. Every key must already exist in
        /// optionlistMap, so this method must not run before InitializeAlgoOptionList.
        /// </summary>
        private void ApplyDefValParentParams()
        {
            optionlistMap["Include Self Volume"].SelectedOption = "No";
            optionlistMap["Cancel On Suspend"].SelectedOption = "No";
            optionlistMap["Volume Based On"].SelectedOption = "SAME";
            optionlistMap["Volume Above Limit"].SelectedOption = "No";
            optionlistMap["Protection % On LMT"].SelectedOption = "Yes";
            optionlistMap["Volume SP"].SelectedOption = "No";
        }
        /// <summary>
        /// Creates one option row, files it under its group and registers it by name. algoFieldType
        /// is 1 when a choice list is given and 2 when none is. bIsTextField forces 3 even when a
        /// list is given. Every call in this class passes false for both flags.
        /// </summary>
        private void AddToSettingsList(string strField, AlgoConstant.prefGroup settingGroup, string strAbt, List<string> strOptions = null, bool bSupportCombined = false, bool bIsTextField = false)
        {
            AlgoOptionList nOption = new AlgoOptionList();
            nOption.fieldName = strField;
            nOption.strAbt = strAbt;
            nOption.OptionsList = strOptions;
            nOption.enumGroup = settingGroup;
            nOption.bIsCombinedField = bSupportCombined;
            nOption.algoFieldType = (strOptions != null) ? 1 : 2;
            if (bIsTextField)
                nOption.algoFieldType = 3;
            // Starts with no choice and no text, so an untouched row is left out when the
            // definition is built.
            nOption.selectedIndex = -1;
            nOption.textValue = string.Empty;
            // A group outside the three listed is not shown in any collection, but it is still
            // registered in the map below.
            switch (settingGroup)
            {
                case AlgoConstant.prefGroup.Init:
                    algoSettingInit.Add(nOption);
                    break;
                case AlgoConstant.prefGroup.General:
                    algoSettingGeneral.Add(nOption);
                    break;
                case AlgoConstant.prefGroup.ModCancelOrd:
                    algoSettingModCancel.Add(nOption);
                    break;
                default:
                    break;
            }
            // Dictionary.Add throws ArgumentException on a repeated name, which is why
            // InitializeAlgoOptionList is guarded by bInit.
            optionlistMap.Add(strField, nOption);
        }


        /// <summary>
        /// Fills the form from the stored definition of one algorithm variant. Both names must be
        /// non-empty. A missing definition shows an error and changes nothing.
        /// </summary>
        public void LoadAlgo(string strAlgoName, string strAlgoVar)
        {
            try
            {
                if (string.IsNullOrEmpty(strAlgoName) || string.IsNullOrEmpty(strAlgoVar))
                    return;

                AlgoDefinition nDef = AlgoPluginStore.GetAlgoDefinition(strAlgoName, strAlgoVar);
                if (nDef == null)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo Info Not found", ApiConstants.IconType.Error);
                    return;
                }


                // Set before the reset and before the variant is selected, so those assignments
                // cannot start another load through the selectedAlgoMode setter.
                bDisableLoad = true;
                ResetAlgoDefinitionList();
                // Selects the variant only when the definition carries one. This keeps the variant
                // box matching the loaded data without a second load.
                if (nDef.ShouldSerializeAlgoVariant())
                {
                    selectedAlgoMode = AlgoDataHelper.ToExecutionType(nDef.AlgoVariant);
                }
                LoadParentParams(nDef);
            }
            catch
            {
                // Any exception is only logged, for example a row name missing from optionlistMap
                // or algoExeSettings. The form may then be partly filled.
                AlgoPluginStore.uftactions.AddLog("Failed to load Algo", string.Empty, ApiConstants.LogMsgType.Error);
            }
            // Cleared after the try/catch, so a failed load does not block later loads. The early
            // returns above leave the try before the flag is set.
            bDisableLoad = false;
        }
        /// <summary>
        /// The order is exchange IDs, then option rows, then execution parameters. Each step writes
        /// only what the definition carries, so callers reset the form first.
        /// </summary>
        private void LoadParentParams(AlgoDefinition algoDef)
        {
            if (algoDef == null)
                return;
            SetGetAlgoIdCat(algoDef, true);
            LoadAlgoDef(algoDef, ref optionlistMap);
            LoadExecutionSettings(algoDef.ExecutorData, algoDef.FieldSet);
        }

        /// <summary>
        /// Copies each definition field into its row only when protobuf-net reports the field as
        /// set (ShouldSerialize). Absent fields leave the row as it was. Choice rows receive
        /// display text converted by AlgoDataHelper, and numeric fields go into textValue. Because
        /// the method is static and works on the map it is given, it can fill any map built with
        /// the same row names. It throws KeyNotFoundException if the map lacks a name for a field
        /// that is set.
        /// </summary>
        public static void LoadAlgoDef(AlgoDefinition algoDef, ref Dictionary<string, AlgoOptionList> srcMap)
        {
            if (algoDef == null || srcMap == null)
                return;
            if (algoDef.ShouldSerializePlaceOrdEvent())
            {
                srcMap["Place Order Event"].SelectedOption = AlgoDataHelper.ToPlaceOrdEvnt(algoDef.PlaceOrdEvent);
            }
            if (algoDef.ShouldSerializeQtyBsd())
            {
                srcMap["Qty Based"].SelectedOption = AlgoDataHelper.ToQtyBased(algoDef.QtyBsd);
            }
            if (algoDef.ShouldSerializePriceBsd())
            {
                srcMap["Price Based"].SelectedOption = AlgoDataHelper.ToPriceBsd(algoDef.PriceBsd);
            }

            if (algoDef.ShouldSerializePriceOffsetBsd())
            {
                srcMap["Price Offset Based"].SelectedOption = AlgoDataHelper.GetLibUI_OffsetBased(algoDef.PriceOffsetBsd.ToString(), true);
            }
            if (algoDef.ShouldSerializeModifyOrdEvent())
            {
                srcMap["Modify Order Event"].SelectedOption = AlgoDataHelper.ToModifyOrdEvnt(algoDef.ModifyOrdEvent);
            }
            if (algoDef.ShouldSerializeModifyPriceBsd())
            {
                srcMap["Modify Price Based"].SelectedOption = AlgoDataHelper.ToModifyPriceBsd(algoDef.ModifyPriceBsd);
            }

            if (algoDef.ShouldSerializeModifyPriceOffsetBsd())
            {
                srcMap["Modify PriceOffset Based"].SelectedOption = AlgoDataHelper.GetLibUI_OffsetBased(algoDef.ModifyPriceOffsetBsd.ToString(), true);
            }
            if (algoDef.ShouldSerializePlaceOrdTickType())
            {
                srcMap["Place OrderTick Type"].SelectedOption = AlgoDataHelper.ToTickType(algoDef.PlaceOrdTickType);
            }
            if (algoDef.ShouldSerializeModifyOrdTickType())
            {
                srcMap["Modify OrderTick Type"].SelectedOption = AlgoDataHelper.ToTickType(algoDef.ModifyOrdTickType);
            }
            if (algoDef.ShouldSerializePriceOffsetType())
            {
                srcMap["PriceOffset Type"].SelectedOption = AlgoDataHelper.ToExecutionType(algoDef.PriceOffsetType);
            }
            if (algoDef.ShouldSerializePriceOffsetType2())
            {
                srcMap["PriceOffset Type 2"].SelectedOption = AlgoDataHelper.ToExecutionType(algoDef.PriceOffsetType2);
            }
            if (algoDef.ShouldSerializeMktProtectionBsd())
            {
                srcMap["Protection Based"].SelectedOption = AlgoDataHelper.ToMktProtBased(algoDef.MktProtectionBsd);
            }
            if (algoDef.ShouldSerializeTriggerCondition())
            {
                srcMap["Trigger Condition"].SelectedOption = AlgoDataHelper.ToTriggerCondition(algoDef.TriggerCondition);
            }
            if (algoDef.ShouldSerializeModifyPriceOffsetType())
            {
                srcMap["Modify PriceOffset Type"].SelectedOption = AlgoDataHelper.ToExecutionType(algoDef.ModifyPriceOffsetType);
            }
            if (algoDef.ShouldSerializeCancelOrder())
            {
                srcMap["Final Order event"].SelectedOption = AlgoDataHelper.ToFinalAction(algoDef.CancelOrder);
            }
            if (algoDef.ShouldSerializeCancelOnSuspend())
            {
                srcMap["Cancel On Suspend"].SelectedOption = AlgoDataHelper.ToYesNo(algoDef.CancelOnSuspend);
            }
            if (algoDef.ShouldSerializeMktVolume())
            {
                srcMap["Volume Above Limit"].SelectedOption = AlgoDataHelper.ToYesNo(algoDef.MktVolume);
            }
            if (algoDef.ShouldSerializeVolumeSpread())
            {
                srcMap["Volume SP"].SelectedOption = AlgoDataHelper.ToYesNo(algoDef.VolumeSpread);
            }
            // Stored with the opposite sense: ExcludeLimitProtection true is shown as "No".
            // ReadUIFillExecutorParam negates the value again when saving.
            if (algoDef.ShouldSerializeExcludeLimitProtection())
            {
                srcMap["Protection % On LMT"].SelectedOption = AlgoDataHelper.ToYesNo(!algoDef.ExcludeLimitProtection);
            }
            // Price type "I" is shown as "LMT IOC". Any other stored value is shown unchanged,
            // even one that is not in the Order Type choices.
            if (algoDef.ShouldSerializePriceType())
            {
                if (algoDef.PriceType == AlgoConstant.LIB_LIOC)
                {
                    srcMap["Order Type"].SelectedOption = AlgoConstant.UI_LIOC;
                }
                else
                {
                    srcMap["Order Type"].SelectedOption = algoDef.PriceType;
                }
            }
            // Numeric fields are written with ToString, which formats doubles using the current
            // culture. For example, 0.5 appears as "0,5" under a culture that uses a comma as the
            // decimal separator.
            if (algoDef.ShouldSerializeTimerValue())
            {
                srcMap["Timer Value"].textValue = algoDef.TimerValue.ToString();
            }
            if (algoDef.ShouldSerializeOffsetTimer())
            {
                srcMap["Offset Time (In sec)"].textValue = algoDef.OffsetTimer.ToString();
            }
            if (algoDef.ShouldSerializeModifyTries())
            {
                srcMap["Modify Tries"].textValue = algoDef.ModifyTries.ToString();
            }
            if (algoDef.ShouldSerializeModifyTimerValue())
            {
                srcMap["ModifyTimer Value"].textValue = algoDef.ModifyTimerValue.ToString();
            }
            if (algoDef.ShouldSerializeCancelTimerValue())
            {
                srcMap["CancelTimer Value"].textValue = algoDef.CancelTimerValue.ToString();
            }
            if (algoDef.ShouldSerializeChangeTimerValue())
            {
                srcMap["Final Event Timer"].textValue = algoDef.ChangeTimerValue.ToString();
            }
            if (algoDef.ShouldSerializeVwapTimerValue())
            {
                srcMap["VWAP Timer Value"].textValue = algoDef.VwapTimerValue.ToString();
            }
            if (algoDef.ShouldSerializeIncludeSelfVolume())
            {
                srcMap["Include Self Volume"].SelectedOption = AlgoDataHelper.ToYesNo(algoDef.IncludeSelfVolume);
            }
            if (algoDef.ShouldSerializeVolumeChangeOn())
            {
                srcMap["Volume Based On"].SelectedOption = algoDef.VolumeChangeOn;
            }
            if (algoDef.ShouldSerializeDiscQtyPerc())
            {
                srcMap["Disc Qty %"].textValue = algoDef.DiscQtyPerc.ToString();
            }
            if (algoDef.ShouldSerializePriceOffsetPerc())
            {
                srcMap["Price Offset"].textValue = algoDef.PriceOffsetPerc.ToString();
            }
            if (algoDef.ShouldSerializePriceOffsetValue2())
            {
                srcMap["Price Offset 2"].textValue = algoDef.PriceOffsetValue2.ToString();
            }
            if (algoDef.ShouldSerializeArrivalPricePerc())
            {
                srcMap["Arrival Price %"].textValue = algoDef.ArrivalPricePerc.ToString();
            }
            if (algoDef.ShouldSerializeSpreadArrivalPricePerc())
            {
                srcMap["Arrival Price-SP %"].textValue = algoDef.SpreadArrivalPricePerc.ToString();
            }
            if (algoDef.ShouldSerializeQtyRandomizePerc())
            {
                srcMap["Qty Randomize %"].textValue = algoDef.QtyRandomizePerc.ToString();
            }
            if (algoDef.ShouldSerializeModifyPriceOffsetPerc())
            {
                srcMap["Modify Price Offset"].textValue = algoDef.ModifyPriceOffsetPerc.ToString();
            }
            if (algoDef.ShouldSerializeModifyFillPerc())
            {
                srcMap["Modify Fill %"].textValue = algoDef.ModifyFillPerc.ToString();
            }
            if (algoDef.ShouldSerializeMktProtection())
            {
                srcMap["Protection %"].textValue = algoDef.MktProtection.ToString();
            }
            if (algoDef.ShouldSerializeSpreadMktProtection())
            {
                srcMap["Protection-SP %"].textValue = algoDef.SpreadMktProtection.ToString();
            }
            if (algoDef.ShouldSerializeMpp())
            {
                srcMap["MPP %"].textValue = algoDef.Mpp.ToString();
            }
            if (algoDef.ShouldSerializeSpreadMpp())
            {
                srcMap["MPP-SP %"].textValue = algoDef.SpreadMpp.ToString();
            }
            if (algoDef.ShouldSerializeEndModifyTries())
            {
                srcMap["End Modify Tries"].textValue = algoDef.EndModifyTries.ToString();
            }
            if (algoDef.ShouldSerializeEndModifyTimerValue())
            {
                srcMap["End Modify Timer Value"].textValue = algoDef.EndModifyTimerValue.ToString();
            }
            if (algoDef.ShouldSerializeEndModifyOrdEvent())
            {
                srcMap["End Modify Order Event"].SelectedOption = AlgoDataHelper.GetLibUI_EndModEvent(algoDef.EndModifyOrdEvent.ToString(), true);
            }
            if (algoDef.ShouldSerializeEndModifyOrdTickType())
            {
                srcMap["End Modify Tick Type"].SelectedOption = AlgoDataHelper.GetLibUI_EndOrdTickType(algoDef.EndModifyOrdTickType.ToString(), true);
            }
        }

        /// <summary>
        /// Copies exchange IDs and categories in the direction bLoad gives. When loading (true),
        /// each row is first blanked, so an exchange with no value in the definition shows empty.
        /// When saving (false), only non-blank row values are written, so a blank row leaves that
        /// definition field unset. CheckIfMandAlgoIdsSet then treats that unset field as missing.
        /// </summary>
        private void SetGetAlgoIdCat(AlgoDefinition algoDefinition, bool bLoad)
        {
            if (bLoad)
            {
                foreach (var element in exchLvlPref)
                {
                    element.exchID = element.exchCat = string.Empty;
                    // A row whose name is not one of the six listed keeps the blank value set
                    // here.
                    if (element.exchName == "NSE")
                    {
                        if (algoDefinition.ShouldSerializeAlgoId())
                        {
                            element.exchID = algoDefinition.AlgoId.ToString();
                        }
                        if (algoDefinition.ShouldSerializeAlgoCategory())
                        {
                            element.exchCat = algoDefinition.AlgoCategory.ToString();
                        }
                    }
                    else if (element.exchName == "BSE")
                    {
                        if (algoDefinition.ShouldSerializeBseAlgoId())
                        {
                            element.exchID = algoDefinition.BseAlgoId.ToString();
                        }
                        if (algoDefinition.ShouldSerializeBseAlgoCategory())
                        {
                            element.exchCat = algoDefinition.BseAlgoCategory.ToString();
                        }
                    }
                    else if (element.exchName == "NFO")
                    {
                        if (algoDefinition.ShouldSerializeNfoAlgoId())
                        {
                            element.exchID = algoDefinition.NfoAlgoId.ToString();
                        }
                        if (algoDefinition.ShouldSerializeNfoAlgoCategory())
                        {
                            element.exchCat = algoDefinition.NfoAlgoCategory.ToString();
                        }
                    }
                    else if (element.exchName == "BFO")
                    {
                        if (algoDefinition.ShouldSerializeBfoAlgoId())
                        {
                            element.exchID = algoDefinition.BfoAlgoId.ToString();
                        }
                        if (algoDefinition.ShouldSerializeBfoAlgoCategory())
                        {
                            element.exchCat = algoDefinition.BfoAlgoCategory.ToString();
                        }
                    }
                    else if (element.exchName == "CDS")
                    {
                        if (algoDefinition.ShouldSerializeCdsAlgoId())
                        {
                            element.exchID = algoDefinition.CdsAlgoId.ToString();
                        }
                        if (algoDefinition.ShouldSerializeCdsAlgoCategory())
                        {
                            element.exchCat = algoDefinition.CdsAlgoCategory.ToString();
                        }
                    }
                    else if (element.exchName == "BCD")
                    {
                        if (algoDefinition.ShouldSerializeBcdAlgoId())
                        {
                            element.exchID = algoDefinition.BcdAlgoId.ToString();
                        }
                        if (algoDefinition.ShouldSerializeBcdAlgoCategory())
                        {
                            element.exchCat = algoDefinition.BcdAlgoCategory.ToString();
                        }
                    }
                }
            }
            else
            {
                foreach (var element in exchLvlPref)
                {
                    switch (element.exchName)
                    {
                        case "NSE":
                            if (!string.IsNullOrWhiteSpace(element.exchID))
                                algoDefinition.AlgoId = element.exchID;
                            if (!string.IsNullOrWhiteSpace(element.exchCat))
                                algoDefinition.AlgoCategory = element.exchCat;
                            break;
                        case "BSE":
                            if (!string.IsNullOrWhiteSpace(element.exchID))
                                algoDefinition.BseAlgoId = element.exchID;
                            if (!string.IsNullOrWhiteSpace(element.exchCat))
                                algoDefinition.BseAlgoCategory = element.exchCat;
                            break;
                        case "NFO":
                            if (!string.IsNullOrWhiteSpace(element.exchID))
                                algoDefinition.NfoAlgoId = element.exchID;
                            if (!string.IsNullOrWhiteSpace(element.exchCat))
                                algoDefinition.NfoAlgoCategory = element.exchCat;
                            break;
                        case "BFO":
                            if (!string.IsNullOrWhiteSpace(element.exchID))
                                algoDefinition.BfoAlgoId = element.exchID;
                            if (!string.IsNullOrWhiteSpace(element.exchCat))
                                algoDefinition.BfoAlgoCategory = element.exchCat;
                            break;
                        case "CDS":
                            if (!string.IsNullOrWhiteSpace(element.exchID))
                                algoDefinition.CdsAlgoId = element.exchID;
                            if (!string.IsNullOrWhiteSpace(element.exchCat))
                                algoDefinition.CdsAlgoCategory = element.exchCat;
                            break;
                        case "BCD":
                            if (!string.IsNullOrWhiteSpace(element.exchID))
                                algoDefinition.BcdAlgoId = element.exchID;
                            if (!string.IsNullOrWhiteSpace(element.exchCat))
                                algoDefinition.BcdAlgoCategory = element.exchCat;
                            break;
                        default:
                            break;
                    }


                }
            }
        }
        /// <summary>
        /// Sets every execution parameter from the definition's executor and its comma-separated
        /// field set. Each parameter owns a fixed slot in the field set, and the slot must match
        /// the one ReadExecutionSettings writes. For example, "1,0,,3" makes Max Qty (slot 0)
        /// "Required", Block Qty (slot 1) "Not Required", Max Block Qty (empty slot 2) "Not
        /// Required" and Base Price (slot 3) "Optional".
        /// </summary>
        private void LoadExecutionSettings(AlgoExecutor executorData, string fieldSet)
        {
            // Everything is reset first. A definition without executor data or without a field set
            // therefore shows every parameter as not required with no value.
            foreach (KeyValuePair<string, AlgoChildParams> root in algoExeSettings)
            {
                if (root.Key == null)
                    continue;
                root.Value.bIsRequired = false;
                root.Value.SelectedOption = "Not Required";
                root.Value.fieldValue = string.Empty;
            }
            if (executorData == null)
                return;
            if (string.IsNullOrWhiteSpace(fieldSet))
                return;
            // Split never returns null, and on a non-blank string it returns at least one element,
            // so this check never stops a non-blank field set. Slots past the end of the array are
            // handled by GetSelectedOption.
            string[] arrField = fieldSet.Split(',');
            if (arrField == null || (arrField != null && arrField.Length == 0))
                return;

            // The requirement always comes from the field set, while the value is filled only if
            // the executor carries that field. A required field with no stored value therefore
            // shows with an empty value.
            algoExeSettings["Max Qty"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MAXORD_QTY);
            if (executorData.ShouldSerializeMaxOrdQty())
            {
                algoExeSettings["Max Qty"].fieldValue = executorData.MaxOrdQty.ToString();
            }

            algoExeSettings["Max Value"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MAX_ORD_VAL);
            if (executorData.ShouldSerializeMaxOrdValue())
            {
                // Money values are stored in paise and shown in rupees through GeneralConvertor,
                // with a factor of 100, matching lConvertRupeesToPaisa on save.
                algoExeSettings["Max Value"].fieldValue = GeneralConvertor.ConvertPaisaToRupees(executorData.MaxOrdValue, 100d);
            }

            algoExeSettings["Block Qty"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_BLOCK_ORD_QTY);
            if (executorData.ShouldSerializeBlockOrdQty())
            {
                algoExeSettings["Block Qty"].fieldValue = executorData.BlockOrdQty.ToString();
            }

            algoExeSettings["Slice Qty"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_SLICEORD_QTY);
            if (executorData.ShouldSerializeQtyToFill())
            {
                algoExeSettings["Slice Qty"].fieldValue = executorData.QtyToFill.ToString();
            }

            algoExeSettings["Pause Qty"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_PAUSEORD_QTY);
            if (executorData.ShouldSerializePauseQty())
            {
                algoExeSettings["Pause Qty"].fieldValue = executorData.PauseQty.ToString();
            }

            algoExeSettings["Liquidity Qty"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_LIQUID_QTY);
            if (executorData.ShouldSerializeLiquidityQty())
            {
                algoExeSettings["Liquidity Qty"].fieldValue = executorData.LiquidityQty.ToString();
            }

            algoExeSettings["Offset Qty"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_OFFSET_QTY);
            if (executorData.ShouldSerializeOffsetQty())
            {
                algoExeSettings["Offset Qty"].fieldValue = executorData.OffsetQty.ToString();
            }

            algoExeSettings["Max Block Qty"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MAX_BLOCK_ORD_QTY);
            if (executorData.ShouldSerializeMaxBlockOrdQty())
            {
                algoExeSettings["Max Block Qty"].fieldValue = executorData.MaxBlockOrdQty.ToString();
            }


            algoExeSettings["Base Price"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_BASE_PRICE);
            if (executorData.ShouldSerializeBasePrice())
            {
                algoExeSettings["Base Price"].fieldValue = GeneralConvertor.ConvertPaisaToRupees(executorData.BasePrice, 100d);
            }
            algoExeSettings["Exposure Price"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_EXPOSR_PRICE);
            if (executorData.ShouldSerializeFixedPrice())
            {
                algoExeSettings["Exposure Price"].fieldValue = GeneralConvertor.ConvertPaisaToRupees(executorData.FixedPrice, 100d);
            }

            algoExeSettings["GID Price 1"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_GID_PRICE1);
            if (executorData.ShouldSerializeGetItDonePrice())
            {
                algoExeSettings["GID Price 1"].fieldValue = GeneralConvertor.ConvertPaisaToRupees(executorData.GetItDonePrice, 100d);
            }

            algoExeSettings["GID Price 2"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_GID_PRICE2);
            if (executorData.ShouldSerializeGetItDonePrice2())
            {
                algoExeSettings["GID Price 2"].fieldValue = GeneralConvertor.ConvertPaisaToRupees(executorData.GetItDonePrice2, 100d);
            }

            algoExeSettings["Price Spread"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_PRICE_SPREAD);
            if (executorData.ShouldSerializePriceSpread())
            {
                // PriceSpread is widened to long for the shared conversion call.
                algoExeSettings["Price Spread"].fieldValue = GeneralConvertor.ConvertPaisaToRupees((long)executorData.PriceSpread, 100d);
            }

            algoExeSettings["DiscQty %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_DISC_PERC);
            if (executorData.ShouldSerializeDiscQtyPerc())
            {
                algoExeSettings["DiscQty %"].fieldValue = executorData.DiscQtyPerc.ToString();
            }

            algoExeSettings["POV %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_POV_PERC);
            if (executorData.ShouldSerializePovPerc())
            {
                algoExeSettings["POV %"].fieldValue = executorData.PovPerc.ToString();
            }

            algoExeSettings["Max POV %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MAXPOV_PERC);
            if (executorData.ShouldSerializeMaxPovPerc())
            {
                algoExeSettings["Max POV %"].fieldValue = executorData.MaxPovPerc.ToString();
            }
            algoExeSettings["Threshold Factor"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_THRESHOLD_PERC);
            if (executorData.ShouldSerializeThresholdPerc())
            {
                algoExeSettings["Threshold Factor"].fieldValue = executorData.ThresholdPerc.ToString();
            }

            algoExeSettings["GID Partc %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_GID_PERC);
            if (executorData.ShouldSerializeGetItDonePricePartcPerc())
            {
                algoExeSettings["GID Partc %"].fieldValue = executorData.GetItDonePricePartcPerc.ToString();
            }
            algoExeSettings["Arrival Price %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_ARIVL_PERC);
            if (executorData.ShouldSerializeArrivalPricePerc())
            {
                algoExeSettings["Arrival Price %"].fieldValue = executorData.ArrivalPricePerc.ToString();
            }
            algoExeSettings["Min POV %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MINPOV_PERC);
            if (executorData.ShouldSerializeMaxPovPerc()) algoExeSettings["Min POV %"].fieldValue = executorData.MaxPovPerc.ToString();
            algoExeSettings["Max POV Price"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MAXPOV_PRICE);
            if (executorData.ShouldSerializeMaxPovPrice())
            {
                algoExeSettings["Max POV Price"].fieldValue = GeneralConvertor.ConvertPaisaToRupees(executorData.MaxPovPrice, 100d);
            }
            algoExeSettings["Max POV1 %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MAX_POV1);
            if (executorData.ShouldSerializeMaxPovPerc2())
            {
                algoExeSettings["Max POV1 %"].fieldValue = executorData.MaxPovPerc2.ToString();
            }
            algoExeSettings["Pause Price"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_PAUSE_PRICE);
            if (executorData.ShouldSerializePausePrice())
            {
                algoExeSettings["Pause Price"].fieldValue = GeneralConvertor.ConvertPaisaToRupees(executorData.PausePrice, 100d);
            }
            algoExeSettings["Distribution"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_DISTRIBUTION);
            if (executorData.ShouldSerializeDistribution())
            {
                algoExeSettings["Distribution"].fieldValue = executorData.Distribution;
            }
            algoExeSettings["MKT Type"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MKT_TYPE);
            if (executorData.ShouldSerializeMktType())
            {
                algoExeSettings["MKT Type"].fieldValue = AlgoDataHelper.GetLibUI_MKT_Type(executorData.MktType.ToString(), true, null);
            }

            algoExeSettings["Start Time"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_START_TIME);
            if (executorData.ShouldSerializeStartTime())
            {
                // Shows the Unix start time as 12-hour text with seconds and AM/PM, for example
                // "02:30:00:PM". This is one of the formats the save path names in its error
                // message.
                algoExeSettings["Start Time"].fieldValue = AlgoDataHelper.algoUtil_GetTimeFromUnixTime((long)executorData.StartTime, AlgoConstant.STD_TIME_FORMAT);
            }

            algoExeSettings["End Time"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_END_TIME);
            if (executorData.ShouldSerializeEndTime())
            {
                algoExeSettings["End Time"].fieldValue = AlgoDataHelper.algoUtil_GetTimeFromUnixTime((long)executorData.EndTime, AlgoConstant.STD_TIME_FORMAT);
            }

            algoExeSettings["Pro Rata %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_PRO_RATA);
            algoExeSettings["Pro Rata %"].fieldValue = string.Empty;

            algoExeSettings["Trigger Price"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_TRIG_PRICE);
            if (executorData.ShouldSerializeTriggerPrice())
            {
                algoExeSettings["Trigger Price"].fieldValue = GeneralConvertor.ConvertPaisaToRupees(executorData.TriggerPrice, 100d);
            }

            algoExeSettings["Price Range"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_PRICE_RANGE);
            algoExeSettings["Price Range"].fieldValue = string.Empty;

            algoExeSettings["Initial Partc %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_INIT_POV);
            if (executorData.ShouldSerializePovPerc())
            {
                algoExeSettings["Initial Partc %"].fieldValue = executorData.PovPerc.ToString();
            }

            algoExeSettings["Max Partc %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MAX_POV);
            if (executorData.ShouldSerializeMaxPov())
            {
                algoExeSettings["Max Partc %"].fieldValue = executorData.MaxPov.ToString();
            }

            algoExeSettings["Min Partc %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MIN_POV);
            if (executorData.ShouldSerializeMinPov())
            {
                algoExeSettings["Min Partc %"].fieldValue = executorData.MinPov.ToString();
            }

            algoExeSettings["Modify Partc1 %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MODIFYPARTC_PERC);
            if (executorData.ShouldSerializeModifyPartcPerc())
            {
                algoExeSettings["Modify Partc1 %"].fieldValue = executorData.ModifyPartcPerc.ToString();
            }

            algoExeSettings["Modify Partc2 %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MODIFYPARTC_PERC2);
            if (executorData.ShouldSerializeModifyPartcPerc2()) algoExeSettings["Modify Partc2 %"].fieldValue = executorData.ModifyPartcPerc2.ToString();
            algoExeSettings["Price Change1 %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_PRICECHANGE_PERC);
            if (executorData.ShouldSerializePriceChangePerc())
            {
                algoExeSettings["Price Change1 %"].fieldValue = executorData.PriceChangePerc.ToString();
            }
            algoExeSettings["Price Change2 %"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_PRICECHANGE_PERC2);
            if (executorData.ShouldSerializePriceChangePerc2()) algoExeSettings["Price Change2 %"].fieldValue = executorData.PriceChangePerc2.ToString();
            algoExeSettings["Price State 1"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_PRICE_DIR);
            if (executorData.ShouldSerializePriceChangeDir())
            {
                algoExeSettings["Price State 1"].fieldValue = AlgoDataHelper.GetLibUI_Direction(executorData.PriceChangeDir.ToString(), true);
            }
            algoExeSettings["Price State 2"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_PRICE_DIR2);
            if (executorData.ShouldSerializePriceChangeDir2())
            {
                algoExeSettings["Price State 2"].fieldValue = AlgoDataHelper.GetLibUI_Direction(executorData.PriceChangeDir2.ToString(), true);
            }
            algoExeSettings["Modify Partc State 1"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MODPRICE_DIR);
            if (executorData.ShouldSerializeModifyDir())
            {
                algoExeSettings["Modify Partc State 1"].fieldValue = AlgoDataHelper.GetLibUI_Direction(executorData.ModifyDir.ToString(), true);
            }
            algoExeSettings["Modify Partc State 2"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_MODPRICE_DIR2);
            if (executorData.ShouldSerializeModifyDir2())
            {
                algoExeSettings["Modify Partc State 2"].fieldValue = AlgoDataHelper.GetLibUI_Direction(executorData.ModifyDir2.ToString(), true);
            }

            // The index name is always looked up from the executor's index segment and token, even
            // when those fields are unset. Whatever GetIndexName returns for that case becomes the
            // displayed value.
            algoExeSettings["Index Name"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_INDEX_NAME);
            algoExeSettings["Index Name"].fieldValue = AlgoDataHelper.GetIndexName(executorData.IndexExchSeg, executorData.IndexToken);
            algoExeSettings["Index Price Direction"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_INDEX_CHANGE);
            if (executorData.ShouldSerializePriceChangeDir())
            {
                algoExeSettings["Index Price Direction"].fieldValue = AlgoDataHelper.GetLibUI_Direction(executorData.PriceChangeDir.ToString(), true);
            }
            algoExeSettings["Index Price"].SelectedOption = GetSelectedOption(arrField, AlgoConstant.INDX_INDEX_PRICE);
            if (executorData.ShouldSerializeIndexPrice())
            {
                algoExeSettings["Index Price"].fieldValue = GeneralConvertor.ConvertPaisaToRupees(executorData.IndexPrice, 100d);
            }
        }

        /// <summary>
        /// Rebuilds the variant list. In create mode it holds the three fixed variants. Otherwise
        /// it holds the variants the store has for the named algorithm. When Select1st is set, the
        /// first entry is selected through the setter, so in modify mode that variant also loads.
        /// For example, stored variants [Passive, Normal] select Passive, and an empty list selects
        /// the empty string.
        /// </summary>
        private void LoadAlgoModes(bool bIsCreate, string strAlgoName, bool Select1st)
        {
            srcAlgoModes.Clear();
            if (bIsCreate)
            {
                srcAlgoModes.Add("Aggressive");
                srcAlgoModes.Add("Passive");
                srcAlgoModes.Add("Normal");
            }
            else
            {
                List<string> srcMods = AlgoPluginStore.GetAvailVarForAlgo(strAlgoName);
                foreach (string item in srcMods)
                {
                    srcAlgoModes.Add(item);
                }
            }
            if (Select1st)
            {
                if (srcAlgoModes.Count > 0)
                {
                    selectedAlgoMode = srcAlgoModes[0];
                }
                else
                    selectedAlgoMode = string.Empty;
            }
        }

        /// <summary>
        /// Runs only in modify mode with an algorithm chosen. Switching bModAlgo first matters.
        /// That setter clears the name and lists all three variants, and AlgoVarCreationMode then
        /// puts the locked name back and narrows the list. Reversing the two calls would undo the
        /// narrowing.
        /// </summary>
        private void AddAlgoVarClick()
        {
            if (bModAlgo == false)
                return;

            if (string.IsNullOrEmpty(selectedAlgo))
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Select Algo to Add Variant", ApiConstants.IconType.Error);
            }
            else
            {
                bModAlgo = false;
                AlgoVarCreationMode(selectedAlgo);
            }
        }

        /// <summary>
        /// With no name, it resets create mode to a blank, editable name and all three variants
        /// with none selected. In modify mode it does nothing. With a name, it locks the name box
        /// and lists only the variants that do not exist yet. defaultBtnClick reads the disabled
        /// name box as "adding a variant to an existing algorithm".
        /// </summary>
        private void AlgoVarCreationMode(string strAlgoName)
        {
            if (string.IsNullOrEmpty(strAlgoName))
            {
                if (bModAlgo)
                    return;

                textAlgoName = string.Empty;
                AlgoPluginStore.algoEditor.txtBoxAlgoName.IsEnabled = true;
                srcAlgoModes.Clear();
                srcAlgoModes.Add("Aggressive");
                srcAlgoModes.Add("Passive");
                srcAlgoModes.Add("Normal");
                selectedAlgoMode = string.Empty;
                // Clears the selection in the view directly, because the property was just set to
                // empty and the list was refilled.
                AlgoPluginStore.algoEditor.comboAlgoVar.SelectedIndex = -1;
                return;
            }
            textAlgoName = strAlgoName;
            AlgoPluginStore.algoEditor.txtBoxAlgoName.IsEnabled = false;

            srcAlgoModes.Clear();

            List<string> availVariants = AlgoPluginStore.GetAvailVarForAlgo(strAlgoName);

            // For example, if Aggressive already exists, Passive and Normal are listed and Passive
            // is selected.
            if (!availVariants.Contains("Aggressive"))
                srcAlgoModes.Add("Aggressive");
            if (!availVariants.Contains("Passive"))
                srcAlgoModes.Add("Passive");
            if (!availVariants.Contains("Normal"))
                srcAlgoModes.Add("Normal");

            // When all three variants exist, the list stays empty and the previously selected
            // variant is left as it was.
            if (srcAlgoModes.Count > 0)
            {
                selectedAlgoMode = srcAlgoModes[0];
            }
        }

        /// <summary>
        /// Reloads the form only when the given definition is the one currently shown. The check
        /// compares its AlgoName with the store's full name for the selected algorithm and variant.
        /// Any other definition is ignored.
        /// </summary>
        public void RefreshLoadedAlgo(AlgoDefinition algoDef)
        {
            if (algoDef == null)
                return;
            string strAlgoName = AlgoPluginStore.GetActualAlgoName(selectedAlgo, selectedAlgoMode);
            if (algoDef.AlgoName == strAlgoName)
            {
                LoadAlgo(selectedAlgo, selectedAlgoMode);
            }
        }

        /// <summary>
        /// Resets the whole editor only after a Yes/No confirmation. Any result other than 1 leaves
        /// everything untouched. The editor window must exist, since its algorithm box is cleared
        /// directly. The reset covers option rows, exchange IDs and every execution parameter. When
        /// bGetAlgoNames is set, the algorithm list is requested again. The final call restores the
        /// blank create state, but in modify mode it does nothing.
        /// </summary>
        public void ResetWindow(bool bGetAlgoNames = true)
        {
            string strMessage = "Do you want to Refresh Algo Editor ?";
            int result = AlgoPluginStore.uftactions.ShowMessageBoxDailog(null, "Confirmation", strMessage, ApiConstants.MsgBoxButtons.YesNo);
            if (result != 1)
                return;

            AlgoPluginStore.algoEditor.comboAlgo.SelectedIndex = -1;
            textAlgoName = string.Empty;
            ResetAlgoDefinitionList();
            foreach (KeyValuePair<string, AlgoChildParams> root in algoExeSettings)
            {
                if (root.Key == null) continue;
                root.Value.bIsRequired = false;
                root.Value.SelectedOption = "Not Required";
                root.Value.fieldValue = string.Empty;
            }
            if (bGetAlgoNames)
            {
                AlgoPluginStore.GetAllAlgo();
            }
            AlgoVarCreationMode(string.Empty);
        }

        /// <summary>
        /// Does nothing when the order-entry window has not been created. Otherwise it shows the
        /// window if hidden, restores it if minimised, and brings it to the front.
        /// </summary>
        private void OpenAlgoOrdEntry()
        {
            if (null != AlgoPluginStore.algoOrdEntry)
            {
                if (AlgoPluginStore.algoOrdEntry.IsVisible == false)
                    AlgoPluginStore.algoOrdEntry.Show();
                if (AlgoPluginStore.algoOrdEntry.WindowState == WindowState.Minimized)
                    AlgoPluginStore.algoOrdEntry.WindowState = WindowState.Normal;
                AlgoPluginStore.algoOrdEntry.Activate();
                AlgoPluginStore.algoOrdEntry.Focus();
            }
        }

        /// <summary>
        /// Creates the distribution editor on first use and reuses the same window afterwards,
        /// opening it through the host.
        /// </summary>
        private void OpenEditDistributions()
        {
            if (AlgoPluginStore.editDistributionWin == null)
            {
                AlgoPluginStore.editDistributionWin = new EditDistributionWin();
            }
            AlgoPluginStore.uftactions.InvokeWindow(AlgoPluginStore.editDistributionWin, false, null);
        }



        /// <summary>
        /// Builds a complete definition from the form, or returns null after an error message has
        /// been shown. Execution parameters are read first, then exchange IDs, which must pass
        /// CheckIfMandAlgoIdsSet, and then the option rows. strAlgoName is combined with the
        /// selected variant through the store to form the AlgoName.
        /// </summary>
        private AlgoDefinition ReadUIFillExecutorParam(string strAlgoName)
        {
            string strFields = string.Empty;
            AlgoExecutor nExecutorData = ReadExecutionSettings(ref strFields, strAlgoName);

            if (nExecutorData == null)
                return null;
            AlgoDefinition newAlgoDefinition = new AlgoDefinition();
            newAlgoDefinition.AlgoName = AlgoPluginStore.GetActualAlgoName(strAlgoName, selectedAlgoMode);
            newAlgoDefinition.ExecutorData = nExecutorData;
            newAlgoDefinition.FieldSet = strFields;
            // AlgoCondFlag and ExecMode are always set to 1.
            newAlgoDefinition.AlgoCondFlag = 1u;

            SetGetAlgoIdCat(newAlgoDefinition, false);
            if (CheckIfMandAlgoIdsSet(newAlgoDefinition) == false)
            {
                return null;
            }

            if (string.IsNullOrEmpty(selectedAlgoMode) == false)
            {
                newAlgoDefinition.AlgoVariant = AlgoConstant.GetLibFormat(selectedAlgoMode);
            }

            // A choice row is sent only when something is selected (index not -1), and a text row
            // only when its text is non-empty. Untouched rows are therefore left unset in the
            // definition, which LoadAlgoDef in turn skips.
            if (optionlistMap["Place Order Event"].selectedIndex != -1)
            {
                newAlgoDefinition.PlaceOrdEvent = AlgoConstant.GetLibFormat(optionlistMap["Place Order Event"].SelectedOption);
            }
            if (optionlistMap["Qty Based"].selectedIndex != -1)
            {
                newAlgoDefinition.QtyBsd = AlgoConstant.GetLibFormat(optionlistMap["Qty Based"].SelectedOption);
            }
            newAlgoDefinition.ExecMode = 1;
            if (optionlistMap["Price Based"].selectedIndex != -1)
            {
                newAlgoDefinition.PriceBsd = AlgoConstant.GetLibFormat(optionlistMap["Price Based"].SelectedOption);
            }
            if (optionlistMap["Price Offset Based"].selectedIndex != -1)
            {
                newAlgoDefinition.PriceOffsetBsd = GeneralConvertor.GetIntValue(AlgoDataHelper.GetLibUI_OffsetBased(optionlistMap["Price Offset Based"].SelectedOption, false));
            }
            if (optionlistMap["Modify Order Event"].selectedIndex != -1)
            {
                newAlgoDefinition.ModifyOrdEvent = AlgoConstant.GetLibFormat(optionlistMap["Modify Order Event"].SelectedOption);
            }
            if (optionlistMap["Modify Price Based"].selectedIndex != -1)
            {
                newAlgoDefinition.ModifyPriceBsd = AlgoConstant.GetLibFormat(optionlistMap["Modify Price Based"].SelectedOption);
            }
            if (optionlistMap["Modify PriceOffset Based"].selectedIndex != -1)
            {
                newAlgoDefinition.ModifyPriceOffsetBsd = GeneralConvertor.GetIntValue(AlgoDataHelper.GetLibUI_OffsetBased(optionlistMap["Modify PriceOffset Based"].SelectedOption, false));
            }
            if (optionlistMap["Place OrderTick Type"].selectedIndex != -1)
            {
                newAlgoDefinition.PlaceOrdTickType = AlgoConstant.GetLibFormat(optionlistMap["Place OrderTick Type"].SelectedOption);
            }
            if (optionlistMap["Modify OrderTick Type"].selectedIndex != -1)
            {
                newAlgoDefinition.ModifyOrdTickType = AlgoConstant.GetLibFormat(optionlistMap["Modify OrderTick Type"].SelectedOption);
            }
            if (optionlistMap["PriceOffset Type"].selectedIndex != -1)
            {
                newAlgoDefinition.PriceOffsetType = AlgoConstant.GetLibFormat(optionlistMap["PriceOffset Type"].SelectedOption);
            }
            if (optionlistMap["PriceOffset Type 2"].selectedIndex != -1)
            {
                newAlgoDefinition.PriceOffsetType2 = AlgoConstant.GetLibFormat(optionlistMap["PriceOffset Type 2"].SelectedOption);
            }
            if (optionlistMap["Protection Based"].selectedIndex != -1)
            {
                newAlgoDefinition.MktProtectionBsd = AlgoDataHelper.FromMktProtBased(optionlistMap["Protection Based"].SelectedOption);
            }
            if (optionlistMap["Trigger Condition"].selectedIndex != -1)
            {
                newAlgoDefinition.TriggerCondition = AlgoConstant.GetLibFormat(optionlistMap["Trigger Condition"].SelectedOption);
            }
            if (optionlistMap["Modify PriceOffset Type"].selectedIndex != -1)
            {
                newAlgoDefinition.ModifyPriceOffsetType = AlgoConstant.GetLibFormat(optionlistMap["Modify PriceOffset Type"].SelectedOption);
            }
            if (optionlistMap["Final Order event"].selectedIndex != -1)
            {
                newAlgoDefinition.CancelOrder = AlgoDataHelper.ToFinalAction(optionlistMap["Final Order event"].SelectedOption);
            }
            if (optionlistMap["Cancel On Suspend"].selectedIndex != -1)
            {
                newAlgoDefinition.CancelOnSuspend = AlgoDataHelper.ToTrueFalse(optionlistMap["Cancel On Suspend"].SelectedOption);
            }
            if (optionlistMap["Volume Above Limit"].selectedIndex != -1)
            {
                newAlgoDefinition.MktVolume = AlgoDataHelper.ToTrueFalse(optionlistMap["Volume Above Limit"].SelectedOption);
            }
            if (optionlistMap["Volume SP"].selectedIndex != -1)
            {
                newAlgoDefinition.VolumeSpread = AlgoDataHelper.ToTrueFalse(optionlistMap["Volume SP"].SelectedOption);
            }
            if (optionlistMap["Protection % On LMT"].selectedIndex != -1)
            {
                // Negated to match the stored sense: choosing "Yes" sends ExcludeLimitProtection
                // false.
                newAlgoDefinition.ExcludeLimitProtection = !(AlgoDataHelper.ToTrueFalse(optionlistMap["Protection % On LMT"].SelectedOption));
            }
            if (optionlistMap["Order Type"].selectedIndex != -1)
            {
                // Mirrors LoadAlgoDef: "LMT IOC" is sent as "I", and any other choice is sent as
                // its text.
                if (optionlistMap["Order Type"].SelectedOption == AlgoConstant.UI_LIOC)
                {
                    newAlgoDefinition.PriceType = AlgoConstant.LIB_LIOC;
                }
                else
                {
                    newAlgoDefinition.PriceType = optionlistMap["Order Type"].SelectedOption;
                }
            }
            if (!string.IsNullOrEmpty(optionlistMap["Timer Value"].textValue))
            {
                newAlgoDefinition.TimerValue = GeneralConvertor.GetULongValue(optionlistMap["Timer Value"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Offset Time (In sec)"].textValue))
            {
                // The integer from GetIntValue is cast to uint for OffsetTimer.
                newAlgoDefinition.OffsetTimer = (uint)GeneralConvertor.GetIntValue(optionlistMap["Offset Time (In sec)"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Modify Tries"].textValue))
            {
                newAlgoDefinition.ModifyTries = GeneralConvertor.GetIntValue(optionlistMap["Modify Tries"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["ModifyTimer Value"].textValue))
            {
                newAlgoDefinition.ModifyTimerValue = GeneralConvertor.GetULongValue(optionlistMap["ModifyTimer Value"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["CancelTimer Value"].textValue))
            {
                newAlgoDefinition.CancelTimerValue = GeneralConvertor.GetIntValue(optionlistMap["CancelTimer Value"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Final Event Timer"].textValue))
            {
                newAlgoDefinition.ChangeTimerValue = GeneralConvertor.GetIntValue(optionlistMap["Final Event Timer"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["VWAP Timer Value"].textValue))
            {
                newAlgoDefinition.VwapTimerValue = GeneralConvertor.GetULongValue(optionlistMap["VWAP Timer Value"].textValue);
            }
            if (optionlistMap["Include Self Volume"].selectedIndex != -1)
            {
                newAlgoDefinition.IncludeSelfVolume = AlgoDataHelper.ToTrueFalse(optionlistMap["Include Self Volume"].SelectedOption);
            }
            if (optionlistMap["Volume Based On"].selectedIndex != -1)
            {
                newAlgoDefinition.VolumeChangeOn = optionlistMap["Volume Based On"].SelectedOption;
            }

            if (!string.IsNullOrEmpty(optionlistMap["Disc Qty %"].textValue))
            {
                newAlgoDefinition.DiscQtyPerc = GeneralConvertor.GetDoubleValue(optionlistMap["Disc Qty %"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Price Offset"].textValue))
            {
                newAlgoDefinition.PriceOffsetPerc = GeneralConvertor.GetDoubleValue(optionlistMap["Price Offset"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Price Offset 2"].textValue))
            {
                newAlgoDefinition.PriceOffsetValue2 = GeneralConvertor.GetIntValue(optionlistMap["Price Offset 2"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Arrival Price %"].textValue))
            {
                newAlgoDefinition.ArrivalPricePerc = GeneralConvertor.GetDoubleValue(optionlistMap["Arrival Price %"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Arrival Price-SP %"].textValue))
            {
                newAlgoDefinition.SpreadArrivalPricePerc = GeneralConvertor.GetDoubleValue(optionlistMap["Arrival Price-SP %"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Qty Randomize %"].textValue))
            {
                newAlgoDefinition.QtyRandomizePerc = GeneralConvertor.GetDoubleValue(optionlistMap["Qty Randomize %"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Modify Price Offset"].textValue))
            {
                newAlgoDefinition.ModifyPriceOffsetPerc = GeneralConvertor.GetDoubleValue(optionlistMap["Modify Price Offset"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Modify Fill %"].textValue))
            {
                newAlgoDefinition.ModifyFillPerc = GeneralConvertor.GetDoubleValue(optionlistMap["Modify Fill %"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["MPP %"].textValue))
            {
                newAlgoDefinition.Mpp = GeneralConvertor.GetDoubleValue(optionlistMap["MPP %"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["MPP-SP %"].textValue))
            {
                newAlgoDefinition.SpreadMpp = GeneralConvertor.GetDoubleValue(optionlistMap["MPP-SP %"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Protection %"].textValue))
            {
                newAlgoDefinition.MktProtection = GeneralConvertor.GetDoubleValue(optionlistMap["Protection %"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["Protection-SP %"].textValue))
            {
                newAlgoDefinition.SpreadMktProtection = GeneralConvertor.GetDoubleValue(optionlistMap["Protection-SP %"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["End Modify Tries"].textValue))
            {
                newAlgoDefinition.EndModifyTries = GeneralConvertor.GetIntValue(optionlistMap["End Modify Tries"].textValue);
            }
            if (!string.IsNullOrEmpty(optionlistMap["End Modify Timer Value"].textValue))
            {
                newAlgoDefinition.EndModifyTimerValue = GeneralConvertor.GetULongValue(optionlistMap["End Modify Timer Value"].textValue);
            }
            if (optionlistMap["End Modify Order Event"].selectedIndex != -1)
            {
                newAlgoDefinition.EndModifyOrdEvent = GeneralConvertor.GetIntValue(AlgoDataHelper.GetLibUI_EndModEvent(optionlistMap["End Modify Order Event"].SelectedOption, false));
            }
            if (optionlistMap["End Modify Tick Type"].selectedIndex != -1)
            {
                newAlgoDefinition.EndModifyOrdTickType = GeneralConvertor.GetIntValue(AlgoDataHelper.GetLibUI_EndOrdTickType(optionlistMap["End Modify Tick Type"].SelectedOption, false));
            }
            // Stamps the definition with the logged-in user ID from the host API.
            newAlgoDefinition.SrcUserId = AlgoPluginStore.NorenApi.GetUserId();
            return newAlgoDefinition;
        }

        /// <summary>
        /// Returns false, after listing the exchanges that lack an ID, when any required exchange
        /// has a blank ID. A null definition passes, and so does a host with no enabled exchanges.
        /// For example, with NSE and BSE enabled, mandExchWithId empty and only the NSE ID filled,
        /// the message reads "Algo-Id is mandatory for BSE ". Exchange names other than the six
        /// handled below are not checked.
        /// </summary>
        private bool CheckIfMandAlgoIdsSet(AlgoDefinition algoDef)
        {
            if (algoDef == null)
                return true;
            List<string> allExch = AlgoPluginStore.uftactions.GetEnabledExchange();
            if (allExch == null || allExch.Count == 0)
                return true;

            List<string> checkIdExchs = mandExchWithId.Count == 0 ? allExch : mandExchWithId;

            string strMissing = string.Empty;
            foreach (var element in checkIdExchs)
            {
                switch (element)
                {
                    case "NSE":
                        if (string.IsNullOrWhiteSpace(algoDef.AlgoId))
                            strMissing += element + " ";
                        break;
                    case "BSE":
                        if (string.IsNullOrWhiteSpace(algoDef.BseAlgoId))
                            strMissing += element + " ";
                        break;
                    case "NFO":
                        if (string.IsNullOrWhiteSpace(algoDef.NfoAlgoId))
                            strMissing += element + " ";
                        break;
                    case "BFO":
                        if (string.IsNullOrWhiteSpace(algoDef.BfoAlgoId))
                            strMissing += element + " ";
                        break;
                    case "CDS":
                        if (string.IsNullOrWhiteSpace(algoDef.CdsAlgoId))
                            strMissing += element + " ";
                        break;
                    case "BCD":
                        if (string.IsNullOrWhiteSpace(algoDef.BcdAlgoId))
                            strMissing += element + " ";
                        break;

                }
            }
            if (string.IsNullOrWhiteSpace(strMissing))
            {
                return true;
            }
            AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo-Id is mandatory for " + strMissing, ApiConstants.IconType.Error);
            return false;
        }

        /// <summary>
        /// Reads every execution parameter into a new executor and writes the comma-joined
        /// requirement codes to fieldSet. It returns null when a Fixed Value parameter has no
        /// value, when a time does not parse, or when any other conversion throws. Each failure
        /// shows its own message, and fieldSet is written only on success. The order, account and
        /// instrument fields are left empty because a template carries no order.
        /// </summary>
        private AlgoExecutor ReadExecutionSettings(ref string fieldSet, string strAlgoName)
        {
            // Holds 57 slots, indexes 0 to 56. Slots this method never writes (18 and 23 to 34)
            // stay null, and string.Join renders them as empty text. GetSelectedOption reads empty
            // text back as "Not Required".
            string[] fieldSetValues = new string[AlgoConstant.MAX_EXE_PARAMS];
            AlgoExecutor executorData = new AlgoExecutor();
            executorData.AlgoName = AlgoPluginStore.GetActualAlgoName(strAlgoName, selectedAlgoMode);
            executorData.AlgoVariant = AlgoConstant.GetLibFormat(selectedAlgoMode);
            executorData.TradingSymbol = string.Empty;
            executorData.Token = string.Empty;
            executorData.ExchSeg = string.Empty;
            executorData.AcctId = string.Empty;
            executorData.UserId = string.Empty;
            executorData.SrcUserId = string.Empty;
            executorData.CustFirm = string.Empty;
            executorData.Product = string.Empty;
            executorData.TransType = string.Empty;
            executorData.PriceToFill = 0;

            // Clears the protobuf-net presence of FixedPrice and QtyToFill, so those fields are
            // sent only if set further down.
            executorData.ResetFixedPrice();
            executorData.ResetQtyToFill();

            try
            {
                foreach (KeyValuePair<string, AlgoChildParams> root in algoExeSettings)
                {
                    if (root.Key == null)
                        continue;
                    // A "Fixed Value" parameter must carry its value. One blank stops the whole
                    // read before any field is converted.
                    if (root.Value.SelectedOption == "Fixed Value" && string.IsNullOrWhiteSpace(root.Value.fieldValue))
                    {
                        AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Enter default Value for " + root.Value.fieldName, ApiConstants.IconType.Error);
                        return null;
                    }
                }


                // Each parameter follows the same two steps. Its requirement code is always
                // recorded in its slot, and its value is converted only when IsAlgoFieldRequired
                // passes. A "Required" parameter with a blank value is therefore flagged but sent
                // without a value.
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MAXORD_QTY, algoExeSettings["Max Qty"]);
                if (IsAlgoFieldRequired(algoExeSettings["Max Qty"]))
                {
                    executorData.MaxOrdQty = GeneralConvertor.ConvertStringToLong(algoExeSettings["Max Qty"].fieldValue);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MAX_ORD_VAL, algoExeSettings["Max Value"]);
                if (IsAlgoFieldRequired(algoExeSettings["Max Value"]))
                {
                    // Converts the rupee text to paise with a factor of 100, matching
                    // ConvertPaisaToRupees on load.
                    executorData.MaxOrdValue = GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["Max Value"].fieldValue, 100u);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_BLOCK_ORD_QTY, algoExeSettings["Block Qty"]);
                if (IsAlgoFieldRequired(algoExeSettings["Block Qty"]))
                {
                    executorData.BlockOrdQty = GeneralConvertor.ConvertStringToLong(algoExeSettings["Block Qty"].fieldValue);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_SLICEORD_QTY, algoExeSettings["Slice Qty"]);
                if (IsAlgoFieldRequired(algoExeSettings["Slice Qty"]))
                {
                    executorData.QtyToFill = GeneralConvertor.ConvertStringToLong(algoExeSettings["Slice Qty"].fieldValue);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_PAUSEORD_QTY, algoExeSettings["Pause Qty"]);
                if (IsAlgoFieldRequired(algoExeSettings["Pause Qty"]))
                {
                    executorData.PauseQty = GeneralConvertor.ConvertStringToLong(algoExeSettings["Pause Qty"].fieldValue);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_LIQUID_QTY, algoExeSettings["Liquidity Qty"]);
                if (IsAlgoFieldRequired(algoExeSettings["Liquidity Qty"]))
                {
                    executorData.LiquidityQty = GeneralConvertor.ConvertStringToLong(algoExeSettings["Liquidity Qty"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_OFFSET_QTY, algoExeSettings["Offset Qty"]);
                if (IsAlgoFieldRequired(algoExeSettings["Offset Qty"]))
                {
                    executorData.OffsetQty = GeneralConvertor.ConvertStringToLong(algoExeSettings["Offset Qty"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MAX_BLOCK_ORD_QTY, algoExeSettings["Max Block Qty"]);
                if (IsAlgoFieldRequired(algoExeSettings["Max Block Qty"]))
                {
                    executorData.MaxBlockOrdQty = GeneralConvertor.ConvertStringToLong(algoExeSettings["Max Block Qty"].fieldValue);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_BASE_PRICE, algoExeSettings["Base Price"]);
                if (IsAlgoFieldRequired(algoExeSettings["Base Price"]))
                {
                    executorData.BasePrice = GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["Base Price"].fieldValue, 100u);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_EXPOSR_PRICE, algoExeSettings["Exposure Price"]);
                if (IsAlgoFieldRequired(algoExeSettings["Exposure Price"]))
                {
                    executorData.FixedPrice = GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["Exposure Price"].fieldValue, 100u);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_GID_PRICE1, algoExeSettings["GID Price 1"]);
                if (IsAlgoFieldRequired(algoExeSettings["GID Price 1"]))
                {
                    executorData.GetItDonePrice = GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["GID Price 1"].fieldValue, 100u);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_GID_PRICE2, algoExeSettings["GID Price 2"]);
                if (IsAlgoFieldRequired(algoExeSettings["GID Price 2"]))
                {
                    executorData.GetItDonePrice2 = GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["GID Price 2"].fieldValue, 100u);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_PRICE_SPREAD, algoExeSettings["Price Spread"]);
                if (IsAlgoFieldRequired(algoExeSettings["Price Spread"]))
                {
                    executorData.PriceSpread = (int)GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["Price Spread"].fieldValue, 100u);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_TRIG_PRICE, algoExeSettings["Trigger Price"]);
                if (IsAlgoFieldRequired(algoExeSettings["Trigger Price"]))
                {
                    executorData.TriggerPrice = (int)GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["Trigger Price"].fieldValue, 100u);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_PRICE_RANGE, algoExeSettings["Price Range"]);

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_DISC_PERC, algoExeSettings["DiscQty %"]);
                if (IsAlgoFieldRequired(algoExeSettings["DiscQty %"]))
                {
                    executorData.DiscQtyPerc = GeneralConvertor.GetDoubleValue(algoExeSettings["DiscQty %"].fieldValue);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_POV_PERC, algoExeSettings["POV %"]);
                if (IsAlgoFieldRequired(algoExeSettings["POV %"]))
                {
                    executorData.PovPerc = GeneralConvertor.GetDoubleValue(algoExeSettings["POV %"].fieldValue);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MAXPOV_PERC, algoExeSettings["Max POV %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Max POV %"]))
                {
                    executorData.MaxPovPerc = GeneralConvertor.GetDoubleValue(algoExeSettings["Max POV %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_THRESHOLD_PERC, algoExeSettings["Threshold Factor"]);
                if (IsAlgoFieldRequired(algoExeSettings["Threshold Factor"]))
                {
                    executorData.ThresholdPerc = GeneralConvertor.GetDoubleValue(algoExeSettings["Threshold Factor"].fieldValue);
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_GID_PERC, algoExeSettings["GID Partc %"]);
                if (IsAlgoFieldRequired(algoExeSettings["GID Partc %"]))
                {
                    executorData.GetItDonePricePartcPerc = GeneralConvertor.GetDoubleValue(algoExeSettings["GID Partc %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_PRO_RATA, algoExeSettings["Pro Rata %"]);
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_DISTRIBUTION, algoExeSettings["Distribution"]);
                if (IsAlgoFieldRequired(algoExeSettings["Distribution"]))
                {
                    executorData.Distribution = algoExeSettings["Distribution"].fieldValue;
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MKT_TYPE, algoExeSettings["MKT Type"]);
                if (IsAlgoFieldRequired(algoExeSettings["MKT Type"]))
                {
                    executorData.MktType = GeneralConvertor.GetIntValue(AlgoDataHelper.GetLibUI_MKT_Type(algoExeSettings["MKT Type"].fieldValue, false, null));
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_ARIVL_PERC, algoExeSettings["Arrival Price %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Arrival Price %"]))
                {
                    executorData.ArrivalPricePerc = GeneralConvertor.GetDoubleValue(algoExeSettings["Arrival Price %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MINPOV_PERC, algoExeSettings["Min POV %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Min POV %"]))
                {
                    executorData.MaxPovPerc = GeneralConvertor.GetDoubleValue(algoExeSettings["Min POV %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MAXPOV_PRICE, algoExeSettings["Max POV Price"]);
                if (IsAlgoFieldRequired(algoExeSettings["Max POV Price"]))
                {
                    executorData.MaxPovPrice = GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["Max POV Price"].fieldValue, 100u);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MAX_POV1, algoExeSettings["Max POV1 %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Max POV1 %"]))
                {
                    executorData.MaxPovPerc2 = GeneralConvertor.GetDoubleValue(algoExeSettings["Max POV1 %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_PAUSE_PRICE, algoExeSettings["Pause Price"]);
                if (IsAlgoFieldRequired(algoExeSettings["Pause Price"]))
                {
                    executorData.PausePrice = GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["Pause Price"].fieldValue, 100u);
                }
                // Time parsing has its own catch so that a bad time gives a format hint instead of
                // the generic failure. Casting a null DateTime? from GetDateTimeFromStr throws
                // InvalidOperationException, which lands here.
                try
                {
                    UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_START_TIME, algoExeSettings["Start Time"]);
                    if (IsAlgoFieldRequired(algoExeSettings["Start Time"]))
                    {
                        DateTime? dateTime = (DateTime?)AlgoDataHelper.GetDateTimeFromStr(algoExeSettings["Start Time"].fieldValue);
                        // Converting the DateTime to DateTimeOffset treats a time of Local or
                        // Unspecified kind as local time. The Unix seconds therefore depend on the
                        // machine's UTC offset.
                        executorData.StartTime = (ulong)((DateTimeOffset)(DateTime)dateTime).ToUnixTimeSeconds();
                    }
                    else
                    {
                        // A time that is not required is sent as 0 rather than left unset.
                        executorData.StartTime = 0;
                    }

                    UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_END_TIME, algoExeSettings["End Time"]);
                    if (IsAlgoFieldRequired(algoExeSettings["End Time"]))
                    {
                        DateTime? dateTime = (DateTime?)AlgoDataHelper.GetDateTimeFromStr(algoExeSettings["End Time"].fieldValue);
                        executorData.EndTime = (ulong)((DateTimeOffset)(DateTime)dateTime).ToUnixTimeSeconds();
                    }
                    else
                    {
                        executorData.EndTime = 0;
                    }
                }
                catch
                {
                    AlgoPluginStore.uftactions.ShowToastMessage("Invalid Start or End time.\n(Expected Format : 12:00:00:PM or 14:00:00)", 3, false);
                    return null;
                }

                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_INIT_POV, algoExeSettings["Initial Partc %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Initial Partc %"]))
                {
                    executorData.PovPerc = GeneralConvertor.GetDoubleValue(algoExeSettings["Initial Partc %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MAX_POV, algoExeSettings["Max Partc %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Max Partc %"]))
                {
                    executorData.MaxPov = GeneralConvertor.GetDoubleValue(algoExeSettings["Max Partc %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MIN_POV, algoExeSettings["Min Partc %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Min Partc %"]))
                {
                    executorData.MinPov = GeneralConvertor.GetDoubleValue(algoExeSettings["Min Partc %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MODIFYPARTC_PERC, algoExeSettings["Modify Partc1 %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Modify Partc1 %"]))
                {
                    executorData.ModifyPartcPerc = GeneralConvertor.GetDoubleValue(algoExeSettings["Modify Partc1 %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MODIFYPARTC_PERC2, algoExeSettings["Modify Partc2 %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Modify Partc2 %"]))
                {
                    executorData.ModifyPartcPerc2 = GeneralConvertor.GetDoubleValue(algoExeSettings["Modify Partc2 %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_PRICECHANGE_PERC, algoExeSettings["Price Change1 %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Price Change1 %"]))
                {
                    executorData.PriceChangePerc = GeneralConvertor.GetDoubleValue(algoExeSettings["Price Change1 %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_PRICECHANGE_PERC2, algoExeSettings["Price Change2 %"]);
                if (IsAlgoFieldRequired(algoExeSettings["Price Change2 %"]))
                {
                    executorData.PriceChangePerc2 = GeneralConvertor.GetDoubleValue(algoExeSettings["Price Change2 %"].fieldValue);
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_PRICE_DIR, algoExeSettings["Price State 1"]);
                if (IsAlgoFieldRequired(algoExeSettings["Price State 1"]))
                {
                    executorData.PriceChangeDir = GeneralConvertor.GetBoolValue(AlgoDataHelper.GetLibUI_Direction(algoExeSettings["Price State 1"].fieldValue, false));
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_PRICE_DIR2, algoExeSettings["Price State 2"]);
                if (IsAlgoFieldRequired(algoExeSettings["Price State 2"]))
                {
                    executorData.PriceChangeDir2 = GeneralConvertor.GetBoolValue(AlgoDataHelper.GetLibUI_Direction(algoExeSettings["Price State 2"].fieldValue, false));
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MODPRICE_DIR, algoExeSettings["Modify Partc State 1"]);
                if (IsAlgoFieldRequired(algoExeSettings["Modify Partc State 1"]))
                {
                    executorData.ModifyDir = GeneralConvertor.GetBoolValue(AlgoDataHelper.GetLibUI_Direction(algoExeSettings["Modify Partc State 1"].fieldValue, false));
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_MODPRICE_DIR2, algoExeSettings["Modify Partc State 2"]);
                if (IsAlgoFieldRequired(algoExeSettings["Modify Partc State 2"]))
                {
                    executorData.ModifyDir2 = GeneralConvertor.GetBoolValue(AlgoDataHelper.GetLibUI_Direction(algoExeSettings["Modify Partc State 2"].fieldValue, false));
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_INDEX_NAME, algoExeSettings["Index Name"]);
                if (IsAlgoFieldRequired(algoExeSettings["Index Name"]))
                {
                    // The executor's index exchange and token are set only when the index name
                    // resolves. Otherwise they stay unset without any message.
                    if (AlgoDataHelper.GetIndexExchToken(algoExeSettings["Index Name"].fieldValue, out string strExch, out string strToken))
                    {
                        executorData.IndexExchSeg = strExch;
                        executorData.IndexToken = strToken;
                    }
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_INDEX_CHANGE, algoExeSettings["Index Price Direction"]);
                if (IsAlgoFieldRequired(algoExeSettings["Index Price Direction"]))
                {
                    executorData.PriceChangeDir = GeneralConvertor.GetBoolValue(AlgoDataHelper.GetLibUI_Direction(algoExeSettings["Index Price Direction"].fieldValue, false));
                }
                UpdateFieldRequirement(ref fieldSetValues, AlgoConstant.INDX_INDEX_PRICE, algoExeSettings["Index Price"]);
                if (IsAlgoFieldRequired(algoExeSettings["Index Price"]))
                {
                    executorData.IndexPrice = GeneralConvertor.lConvertRupeesToPaisa(algoExeSettings["Index Price"].fieldValue, 100u);
                }
            }
            catch
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Failed to read Execution Settings", ApiConstants.IconType.Error);
                return null;
            }
            // Every slot in the code set has been written or left null by now.
            fieldSet = string.Join(",", fieldSetValues);
            return executorData;
        }

        /// <summary>
        /// A value is sent only when the parameter is not "Not Required" and its text is not blank.
        /// For example, "Optional" with "25" passes, while "Required" with "" does not.
        /// </summary>
        private bool IsAlgoFieldRequired(AlgoChildParams algoChild)
        {
            if (algoChild == null)
                return false;
            if (algoChild.SelectedOption != "Not Required" && !string.IsNullOrWhiteSpace(algoChild.fieldValue))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the requirement code for one slot: 0 for "Not Required", 1 for "Required", 2 for
        /// "Fixed Value" and 3 for "Optional". Any other text, including a null row, is stored as
        /// 1.
        /// </summary>
        private void UpdateFieldRequirement(ref string[] arrFields, int index, AlgoChildParams algoChild)
        {
            int fieldValue = 1;
            string selOption = algoChild?.SelectedOption;
            if (selOption == "Not Required")
            {
                fieldValue = 0;
            }
            else if (selOption == "Required")
            {
                fieldValue = 1;
            }
            else if (selOption == "Fixed Value")
            {
                fieldValue = 2;
            }
            else if (selOption == "Optional")
            {
                fieldValue = 3;
            }
            arrFields[index] = fieldValue.ToString();
        }

        /// <summary>
        /// Reverses UpdateFieldRequirement for one slot. Codes 0 to 3 map back to their texts,
        /// while an empty or unknown code, an index past the end or a null array gives "Not
        /// Required". For example, a 40-entry field set read at slot 49 gives "Not Required".
        /// </summary>
        private string GetSelectedOption(string[] strFields, int Index)
        {
            if (strFields == null)
                return "Not Required";
            if (Index <= strFields.Length - 1)
            {
                string val = strFields[Index];
                if (val == "0")
                {
                    return "Not Required";
                }
                else if (val == "1")
                {
                    return "Required";
                }
                else if (val == "2")
                {
                    return "Fixed Value";
                }
                else if (val == "3")
                {
                    return "Optional";
                }
                else
                    return "Not Required";
            }
            else
                return "Not Required";
        }

        /// <summary>
        /// Validates according to the mode and then sends an add or update request. Modify mode
        /// needs an algorithm, a variant and a loaded definition. Create mode needs a name, falls
        /// back to the first listed variant when none is chosen, and rejects an existing name only
        /// while the name box is enabled. A disabled box means a variant is being added to an
        /// algorithm that already exists.
        /// </summary>
        private void defaultBtnClick()
        {
            string strAlgoName = string.Empty;
            if (bModAlgo)
            {
                if (string.IsNullOrEmpty(selectedAlgo))
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Select Algo to Modify", ApiConstants.IconType.Error);
                    return;
                }
                if (string.IsNullOrEmpty(selectedAlgoMode))
                {
                    AlgoPluginStore.algoEditor.comboAlgoVar.Focus();
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Select Algo variant", ApiConstants.IconType.Error);
                    return;
                }

                if (AlgoPluginStore.IsAlgoDefLoaded(selectedAlgo, selectedAlgoMode) == false)
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo info not found !\nPlease Refresh Algo", ApiConstants.IconType.Error);
                    return;
                }
                strAlgoName = selectedAlgo;
            }
            else
            {
                if (string.IsNullOrEmpty(textAlgoName))
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please enter Algo Name", ApiConstants.IconType.Error);
                    return;
                }
                if (string.IsNullOrEmpty(selectedAlgoMode) && srcAlgoModes.Count > 0)
                {
                    selectedAlgoMode = srcAlgoModes[0];
                }
                if (AlgoPluginStore.algoEditor.txtBoxAlgoName.IsEnabled && AlgoPluginStore.IsAlgoExist(textAlgoName))
                {
                    AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Algo " + textAlgoName + " already Exist.", ApiConstants.IconType.Error);
                    return;
                }
                strAlgoName = textAlgoName;
            }
            // A null result means an error was already shown, so nothing is sent.
            AlgoDefinition nAlgoDefinition = ReadUIFillExecutorParam(strAlgoName);
            if (nAlgoDefinition == null)
                return;
            // Stamps the definition through AlgoDataHelper before it is sent. The second argument
            // of AddModAlgo is true in create mode and false in modify mode.
            AlgoDataHelper.UpdateTimeStamp(nAlgoDefinition);
            AlgoRequestHndler.AddModAlgo(nAlgoDefinition, !bModAlgo);
            AlgoPluginStore.uftactions.ShowToastMessage("Request sent to Add/Update Algo : " + strAlgoName, 0, false);
            // Returns the form to the blank create state after a create. In modify mode this call
            // does nothing, so the updated values stay on screen.
            AlgoVarCreationMode(string.Empty);
            return;
        }

        /// <summary>
        /// Sends a delete for the selected algorithm after a Yes/No confirmation, where only result
        /// 1 proceeds.
        /// </summary>
        private void DeleteAlgo()
        {
            if (string.IsNullOrEmpty(selectedAlgo))
            {
                AlgoPluginStore.uftactions.ShowMessageBox(null, "Error", "Please Select Algo to Delete", ApiConstants.IconType.Error);
                return;
            }
            string strMessage = "Do you want to delete Algo : " + selectedAlgo;
            int result = AlgoPluginStore.uftactions.ShowMessageBoxDailog(null, "Confirmation", strMessage, ApiConstants.MsgBoxButtons.YesNo);
            if (result != 1)
                return;

            // The name is kept before selectedAlgo is cleared below, because the toast still needs
            // it.
            string strDeletedAlgo = selectedAlgo;
            AlgoRequestHndler.DeleteAlgo(selectedAlgo);
            AlgoPluginStore.algoEditor.comboAlgo.SelectedIndex = -1;
            // An empty selection has no side effects in the selectedAlgo setter, so the variant
            // list and variant are cleared explicitly on the next lines.
            selectedAlgo = string.Empty;
            srcAlgoModes.Clear();
            selectedAlgoMode = string.Empty;
            AlgoPluginStore.uftactions.ShowToastMessage("Request sent to Delete Algo : " + strDeletedAlgo, 0, false);
            // ResetWindow shows its own confirmation. Only a Yes there clears the form and
            // requests the algorithm list again, and the selection cleared above stays cleared
            // either way.
            ResetWindow(true);
            return;
        }
        #endregion
    }

}
