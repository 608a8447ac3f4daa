/*
 * Holds one exchange's preference entry: its name, an ID and a category. Each property raises a
 * change notification only when the new value differs ordinally.
 */
namespace AlgoPlugin.Store
{
    public class AlgoExchLvlPref : AlgoObservableObject
    {
        private string _exchName;
        private string _exchID;
        private string _exchCat;

        /// <summary>
        /// Only the name is required; ID and category start as empty strings, so readers get empty
        /// text rather than null until they are set.
        /// </summary>
        public AlgoExchLvlPref(string strExch)
        {
            exchName = strExch;
            exchID = exchCat = string.Empty;
        }
        public string exchName
        {
            get { return _exchName; }
            set
            {
                if (string.Equals(_exchName, value, System.StringComparison.Ordinal))
                { return; }
                _exchName = value;
                NotifyPropertyChanged(nameof(exchName));
            }
        }
        public string exchID
        {
            get { return _exchID; }
            set
            {
                if (string.Equals(_exchID, value, System.StringComparison.Ordinal))
                { return; }
                _exchID = value;
                NotifyPropertyChanged(nameof(exchID));
            }
        }
        public string exchCat
        {
            get { return _exchCat; }
            set
            {
                if (string.Equals(_exchCat, value, System.StringComparison.Ordinal))
                { return; }
                _exchCat = value;
                NotifyPropertyChanged(nameof(exchCat));
            }
        }
    }
}
