/*
 * The "AlgoBasket Upload" window: a grid of the basket rows imported from CSV files, the buttons
 * for VMAlgoUpload's commands and the buy/sell totals. It makes its own VMAlgoUpload as vModel and
 * DataContext, and copies the grid's selected rows into vModel.SelectedBsktItems, which the delete
 * command reads. A row is imported only when its algo's definition is loaded, so each time it
 * comes to the front (first shown included), the window asks for the definitions of the listed
 * algos that have none; while it is open, ResponseHandler asks again when the algo list arrives.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlgoPlugin
{
    /// <summary>
    /// Interaction logic for AlgoUploader.xaml
    /// </summary>
    public partial class AlgoUploader : Window
    {
        public VMAlgoUpload vModel;

        public AlgoUploader()
        {
            InitializeComponent();
            this.DataContext = vModel = new VMAlgoUpload(this);
            this.Activated += (sender, e) => AlgoPluginStore.InitAlgoChildParamsForUpload();
        }

        /// <summary>
        /// DataGrid.SelectedItems cannot be bound, so the selection is copied on every change.
        /// </summary>
        private void GridBaskets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vModel.SelectedBsktItems.Clear();
            foreach (AlgoItemData item in gridBaskets.SelectedItems)
                vModel.SelectedBsktItems.Add(item);
        }
    }
}
