/*
 * The algo editor panel, docked into the terminal through AddToDocumentGroup. It holds the one
 * AlgoEditorVModel as vModel and its DataContext; the view model reaches txtBoxAlgoName, comboAlgo
 * and comboAlgoVar through AlgoPluginStore.algoEditor. The execution-parameter grid is grouped by
 * each row's fieldGrp. Each option row's selectedIndex is kept on the position of its
 * SelectedOption, because loading and defaults set only SelectedOption while saving reads
 * selectedIndex. The option rows are built on first show unless the order entry built them before.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;
using AlgoPlugin.Store;
using NorenPlugin;

namespace AlgoPlugin
{
    /// <summary>
    /// Interaction logic for AlgoEditor.xaml
    /// </summary>
    public partial class AlgoEditor : UFT_DocumentPanel
    {
        /// <summary>
        /// Made once, with the one editor AlgoPluginApp creates: its execution-parameter rows
        /// register themselves in the static AlgoEditorVModel.algoExeSettings.
        /// </summary>
        public AlgoEditorVModel vModel;

        public AlgoEditor()
        {
            InitializeComponent();
            this.DataContext = vModel = new AlgoEditorVModel();

            CollectionViewSource.GetDefaultView(vModel.algoChildParams).GroupDescriptions.Add(new PropertyGroupDescription("fieldGrp"));

            KeepIndexInStep(vModel.algoSettingInit);
            KeepIndexInStep(vModel.algoSettingGeneral);
            KeepIndexInStep(vModel.algoSettingModCancel);

            // The order entry builds the option rows before it opens the editor; opened on its own,
            // the panel builds them when it first shows (a second call returns at once).
            this.Loaded += (sender, e) => vModel.InitializeAlgoOptionList();
        }

        /// <summary>
        /// Watches the rows already in the list and every row InitializeAlgoOptionList adds later.
        /// </summary>
        private void KeepIndexInStep(ObservableCollection<AlgoOptionList> rows)
        {
            foreach (AlgoOptionList row in rows)
                row.PropertyChanged += OnOptionRowChanged;

            rows.CollectionChanged += (sender, e) =>
            {
                if (e.Action != NotifyCollectionChangedAction.Add)
                    return;
                foreach (AlgoOptionList row in e.NewItems)
                    row.PropertyChanged += OnOptionRowChanged;
            };
        }

        /// <summary>
        /// Sets selectedIndex to SelectedOption's place in OptionsList, -1 when it is not there
        /// (empty, cleared or a text row).
        /// </summary>
        private void OnOptionRowChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedOption")
                return;
            AlgoOptionList row = (AlgoOptionList)sender;
            row.selectedIndex = row.OptionsList == null ? -1 : row.OptionsList.IndexOf(row.SelectedOption);
        }
    }
}
