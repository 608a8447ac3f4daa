/*
 * A quick-info tile holding a title, a value and a brush for the trade side. The brush is picked
 * from the static AlgoOrdEntryVModel.transType when the tile is built. Each setter notifies only
 * when the value actually changes.
 */
namespace AlgoPlugin.Store
{
    using System.Windows.Media;

    public class algoQuickInfo : AlgoObservableObject
    {
        private string _infoTitle;
        private string _infoValue;
        /// <summary>
        /// Static initializers run before any instance exists, so CLR_BUY is already assigned when
        /// this default is read.
        /// </summary>
        private Brush _transType = CLR_BUY;

        /// <summary>
        /// Each tile keeps its own brush reference, so reassigning these only affects tiles created
        /// later.
        /// </summary>
        public static Brush CLR_BUY = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF48B9FF");
        public static Brush CLR_SELL = (SolidColorBrush)new BrushConverter().ConvertFrom("#F0777F");

        public algoQuickInfo(string strTitle, string strValue)
        {
            this.infoTitle = strTitle;
            this.infoValue = strValue;
            // The side is read once. Exactly "BUY" gives CLR_BUY, and any other value, including
            // null or "buy", gives CLR_SELL.
            this.transType = AlgoOrdEntryVModel.transType == "BUY" ? CLR_BUY : CLR_SELL;
        }

        public string infoTitle
        {
            get { return _infoTitle; }
            set
            {
                if (string.Equals(_infoTitle, value))
                {
                    return;
                }

                _infoTitle = value;
                RaisePropertyChangedEvent(nameof(infoTitle));
            }
        }

        public string infoValue
        {
            get { return _infoValue; }
            set
            {
                if (string.Equals(_infoValue, value))
                {
                    return;
                }

                _infoValue = value;
                RaisePropertyChangedEvent(nameof(infoValue));
            }
        }

        public Brush transType
        {
            get { return _transType; }
            set
            {
                if (Equals(_transType, value))
                {
                    return;
                }

                _transType = value;
                RaisePropertyChangedEvent(nameof(transType));
            }
        }
    }
}
