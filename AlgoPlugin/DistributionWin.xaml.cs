/*
 * Shows the VWAP distribution of an algo line: one row per time slot with its share of the volume
 * and the running total. The order entry resets the window and asks for the distribution;
 * ResponseHandler.OnGetVwapInfo then adds each VwapData row, calls EndOfResp at the end and opens
 * the window only when IsDistributionSet. The window is kept in AlgoPluginStore and reused;
 * closing it, as any WindowBase, only hides it.
 */
using System.Collections.ObjectModel;
using AlgoPlugin.Store;
using NorenPlugin;
using OmsProtos;

namespace AlgoPlugin
{
    /// <summary>
    /// Interaction logic for DistributionWin.xaml
    /// </summary>
    public partial class DistributionWin : WindowBase
    {
        /// <summary>
        /// The grid's rows, in the order the server sends the slots.
        /// </summary>
        private readonly ObservableCollection<DistributionRow> distribRows = new ObservableCollection<DistributionRow>();

        /// <summary>
        /// Sum of the slot percentages received so far.
        /// </summary>
        private double totalPerc;

        public DistributionWin()
        {
            InitializeComponent();
            gridDistrib.ItemsSource = distribRows;
        }

        /// <summary>
        /// Empties the list before a new distribution is requested.
        /// </summary>
        public void ResetParams()
        {
            distribRows.Clear();
            Title = "Distribution";
            totalPerc = 0;
            txtTotal.Text = string.Empty;
        }

        /// <summary>
        /// Adds one slot and names the window after its distribution; times are Unix seconds shown
        /// as 24-hour India time.
        /// </summary>
        public void AddToDistributionList(VwapData vwapData)
        {
            if (vwapData == null)
                return;

            if (!string.IsNullOrEmpty(vwapData.Distribution))
                Title = "Distribution : " + vwapData.Distribution;
            totalPerc += vwapData.VwapPerc;
            distribRows.Add(new DistributionRow
            {
                SlotStart = AlgoDataHelper.algoUtil_GetTimeFromUnixTime((long)vwapData.StartTime, AlgoConstant.STD_24HR_FORMAT),
                SlotEnd = AlgoDataHelper.algoUtil_GetTimeFromUnixTime((long)vwapData.EndTime, AlgoConstant.STD_24HR_FORMAT),
                Perc = vwapData.VwapPerc,
                CumPerc = totalPerc
            });
        }

        /// <summary>
        /// Called once all slots have arrived: shows the slot count and the total.
        /// </summary>
        public void EndOfResp()
        {
            txtTotal.Text = string.Format("Slots : {0}    Total % : {1:N2}", distribRows.Count, totalPerc);
        }

        /// <summary>
        /// True when at least one slot was received.
        /// </summary>
        public bool IsDistributionSet()
        {
            return distribRows.Count > 0;
        }
    }

    /// <summary>
    /// One time slot of a distribution as the grid shows it.
    /// </summary>
    public class DistributionRow
    {
        public string SlotStart { get; set; }
        public string SlotEnd { get; set; }
        public double Perc { get; set; }
        /// <summary>
        /// Total of this slot and all slots before it.
        /// </summary>
        public double CumPerc { get; set; }
    }
}
