/*
 * Shows one algo variant's definition read-only: the execution parameters its FieldSet asks for,
 * with their requirement, and every field the definition and its executor carry. The order entry
 * opens it through uftactions.InvokeWindow(win, false, algoName, variant, definition); the
 * definition is null when it has not arrived yet, and Refresh reads it again from the store. The
 * window is kept in AlgoPluginStore; closing it, as any WindowBase, only hides it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using NorenPlugin;
using OmsProtos;

namespace AlgoPlugin
{
    /// <summary>
    /// Interaction logic for ViewDefParams.xaml
    /// </summary>
    public partial class ViewDefParams : WindowBase
    {
        /// <summary>
        /// FieldSet slot number to the execution parameter's name, as the algo editor labels them.
        /// </summary>
        private static readonly Dictionary<int, string> paramNames = new Dictionary<int, string>
        {
            { AlgoConstant.INDX_MAXORD_QTY, AlgoConstant.STR_MAXORD_QTY },
            { AlgoConstant.INDX_BLOCK_ORD_QTY, AlgoConstant.STR_BLOCK_ORD_QTY },
            { AlgoConstant.INDX_MAX_BLOCK_ORD_QTY, AlgoConstant.STR_MAX_BLOCK_ORD_QTY },
            { AlgoConstant.INDX_BASE_PRICE, AlgoConstant.STR_BASE_PRICE },
            { AlgoConstant.INDX_GID_PRICE1, AlgoConstant.STR_GID_PRICE1 },
            { AlgoConstant.INDX_GID_PRICE2, AlgoConstant.STR_GID_PRICE2 },
            { AlgoConstant.INDX_PRICE_SPREAD, AlgoConstant.STR_PRICE_SPREAD },
            { AlgoConstant.INDX_DISC_PERC, AlgoConstant.STR_DISC_PERC },
            { AlgoConstant.INDX_POV_PERC, AlgoConstant.STR_POV_PERC },
            { AlgoConstant.INDX_MODIFYPARTC_PERC, AlgoConstant.STR_MODIFYPARTC_PERC },
            { AlgoConstant.INDX_PRICECHANGE_PERC, AlgoConstant.STR_PRICECHANGE_PERC },
            { AlgoConstant.INDX_THRESHOLD_PERC, AlgoConstant.STR_THRESHOLD_PERC },
            { AlgoConstant.INDX_GID_PERC, AlgoConstant.STR_GID_PERC },
            { AlgoConstant.INDX_MAX_POV, AlgoConstant.STR_MAX_POV },
            { AlgoConstant.INDX_MIN_POV, AlgoConstant.STR_MIN_POV },
            { AlgoConstant.INDX_START_TIME, AlgoConstant.STR_START_TIME },
            { AlgoConstant.INDX_END_TIME, AlgoConstant.STR_END_TIME },
            { AlgoConstant.INDX_DISTRIBUTION, AlgoConstant.STR_DISTRIBUTION },
            { AlgoConstant.INDX_TRIG_PRICE, AlgoConstant.STR_TRIG_PRICE },
            { AlgoConstant.INDX_PRICE_RANGE, AlgoConstant.STR_PRICE_RANGE },
            { AlgoConstant.INDX_SLICEORD_QTY, AlgoConstant.STR_SLICE_ORD_QTY },
            { AlgoConstant.INDX_PAUSEORD_QTY, AlgoConstant.STR_PAUSE_ORD_QTY },
            { AlgoConstant.INDX_MAX_ORD_VAL, AlgoConstant.STR_MAXORD_VAL },
            { AlgoConstant.INDX_MAXPOV_PERC, AlgoConstant.STR_MAXPOV_PERC },
            { AlgoConstant.INDX_PRO_RATA, AlgoConstant.STR_PRO_RATA },
            { AlgoConstant.INDX_LIQUID_QTY, AlgoConstant.STR_LIQUID_QTY },
            { AlgoConstant.INDX_OFFSET_QTY, AlgoConstant.STR_OFFSET_QTY },
            { AlgoConstant.INDX_EXPOSR_PRICE, AlgoConstant.STR_EXPOSR_PRICE },
            { AlgoConstant.INDX_MKT_TYPE, AlgoConstant.STR_MKT_TYPE },
            { AlgoConstant.INDX_INIT_POV, AlgoConstant.STR_INIT_POV },
            { AlgoConstant.INDX_MODIFYPARTC_PERC2, AlgoConstant.STR_MODIFYPARTC_PERC2 },
            { AlgoConstant.INDX_PRICECHANGE_PERC2, AlgoConstant.STR_PRICECHANGE_PERC2 },
            { AlgoConstant.INDX_PRICE_DIR, AlgoConstant.STR_PRICE_DIR },
            { AlgoConstant.INDX_PRICE_DIR2, AlgoConstant.STR_PRICE_DIR2 },
            { AlgoConstant.INDX_MODPRICE_DIR, AlgoConstant.STR_MODPRICE_DIR },
            { AlgoConstant.INDX_MODPRICE_DIR2, AlgoConstant.STR_MODPRICE_DIR2 },
            { AlgoConstant.INDX_ARIVL_PERC, AlgoConstant.STR_ARIVL_PERC },
            { AlgoConstant.INDX_MINPOV_PERC, AlgoConstant.STR_MINPOV_PERC },
            { AlgoConstant.INDX_MAXPOV_PRICE, AlgoConstant.STR_MAXPOV_PRICE },
            { AlgoConstant.INDX_MAX_POV1, AlgoConstant.STR_MAX_POV1 },
            { AlgoConstant.INDX_PAUSE_PRICE, AlgoConstant.STR_PAUSE_PRICE },
            { AlgoConstant.INDX_INDEX_NAME, AlgoConstant.STR_INDEX_NAME },
            { AlgoConstant.INDX_INDEX_PRICE, AlgoConstant.STR_INDEX_PRICE },
            { AlgoConstant.INDX_INDEX_CHANGE, AlgoConstant.STR_INDEX_CHANGE },
        };

        private string strAlgoName;
        private string strAlgoVar;

        public ViewDefParams()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Receives InvokeWindow's arguments: algo name, variant and the definition (may be null).
        /// </summary>
        public override void OnInvokeWindow(object[] args)
        {
            base.OnInvokeWindow(args);
            if (args == null || args.Length < 3)
                return;
            LoadDefinition(args[0] as string, args[1] as string, args[2] as AlgoDefinition);
        }

        /// <summary>
        /// Fills both grids; a null definition leaves them empty and says so.
        /// </summary>
        public void LoadDefinition(string algoName, string algoVar, AlgoDefinition algoDef)
        {
            strAlgoName = algoName;
            strAlgoVar = algoVar;
            txtAlgoName.Text = algoName;
            txtAlgoVar.Text = algoVar;

            List<KeyValuePair<string, string>> paramRows = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> valueRows = new List<KeyValuePair<string, string>>();
            if (algoDef == null)
            {
                txtStatus.Text = "Algo definition not loaded yet, press Refresh.";
            }
            else
            {
                txtStatus.Text = string.Empty;
                // FieldSet codes: 0 not required, 1 required, 2 fixed value, 3 optional.
                string[] arrField = string.IsNullOrEmpty(algoDef.FieldSet) ? new string[0] : algoDef.FieldSet.Split(',');
                foreach (KeyValuePair<int, string> param in paramNames)
                {
                    if (param.Key >= arrField.Length)
                        continue;
                    string strReq = null;
                    if (arrField[param.Key] == AlgoConstant.INT_REQUIRED)
                        strReq = AlgoConstant.STR_REQUIRED;
                    else if (arrField[param.Key] == AlgoConstant.INT_FIXEDVALUE)
                        strReq = AlgoConstant.STR_FIXEDVALUE;
                    else if (arrField[param.Key] == AlgoConstant.INT_OPTIONAL)
                        strReq = AlgoConstant.STR_OPTIONAL;
                    if (strReq != null)
                        paramRows.Add(new KeyValuePair<string, string>(param.Value, strReq));
                }
                AddSetFields(algoDef, string.Empty, valueRows);
                if (algoDef.ExecutorData != null)
                    AddSetFields(algoDef.ExecutorData, "Executor.", valueRows);
            }
            gridParams.ItemsSource = paramRows;
            gridValues.ItemsSource = valueRows;
        }

        /// <summary>
        /// Adds each simple field the message carries (its ShouldSerialize says so, or it has a
        /// non-empty value) as name and value text; nested messages and lists are left out.
        /// </summary>
        private static void AddSetFields(object msg, string prefix, List<KeyValuePair<string, string>> rows)
        {
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(msg))
            {
                if (!(prop.PropertyType.IsPrimitive || prop.PropertyType.IsEnum || prop.PropertyType == typeof(string)))
                    continue;
                if (!prop.ShouldSerializeValue(msg))
                    continue;
                string strValue = prop.Converter.ConvertToString(prop.GetValue(msg));
                if (string.IsNullOrEmpty(strValue))
                    continue;
                rows.Add(new KeyValuePair<string, string>(prefix + prop.Name, strValue));
            }
        }

        /// <summary>
        /// Reads the definition again from the store, for when it arrived after the window opened.
        /// </summary>
        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(strAlgoName) || string.IsNullOrEmpty(strAlgoVar))
                return;
            LoadDefinition(strAlgoName, strAlgoVar, AlgoPluginStore.GetAlgoDefinition(strAlgoName, strAlgoVar));
        }
    }
}
