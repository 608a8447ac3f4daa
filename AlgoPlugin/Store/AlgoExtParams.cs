/*
 * Models one external strategy parameter whose displayed choices map by position to internal
 * library values. The main constructor sets the value, disables Fixed fields, picks an input mask
 * from the data type and fills the paired choice lists. The copy constructor duplicates another
 * instance with fresh lists. GetLibValue and GetUIValue translate between the two lists and rely
 * on them having the same length and order. Setters notify only on real changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;



using static AlgoPlugin.AlgoConstant;

namespace AlgoPlugin.Store
{
    public class AlgoExtParams : AlgoObservableObject
    {
        private string _fieldName;
        private string _fieldGrp;
        private string _fieldMask;
        private string _fieldValue;
        private bool _fieldEnabled = true;
        private bool _IsColSrc;
        private ObservableCollection<string> _optionSrc;
        /// <summary>
        /// optionLIB[i] is the library value for the label optionSrc[i], so the two lists must stay
        /// the same length and order.
        /// </summary>
        private List<string> _optionLIB;
        public extFieldType fieldType;
        public extFieldDataType fieldDataType;
        
        public AlgoExtParams()
        {
        }
        public AlgoExtParams(string field,string grp,string strValue ,extFieldType type, extFieldDataType dType,List<string> srcUI = null, List<string> srcLIB = null)
        {
            fieldName = field;
            fieldGrp = grp;
            fieldValue = strValue;
            fieldType = type;
            fieldDataType = dType; 
            
            // A Fixed field shows its value but cannot be edited; every other type keeps the
            // default enabled state.
            if (type==extFieldType.Fixed)
            {
                fieldEnabled = false; 
            }
            // Uses the same masks as the child parameters; a data type not listed leaves fieldMask
            // null.
            switch (dType)
            {
                case extFieldDataType.Qty:
                    fieldMask = @"\d{0,9}*";
                    break;
                case extFieldDataType.Int:
                    fieldMask = @"-?\d{0,9}*";
                    break;
                case extFieldDataType.Price:
                    fieldMask = @"-?\d{0,9}(\R.\d{0,})?";
                    break;
                case extFieldDataType.Dbl:
                    fieldMask = @"-?\d{0,9}(\R.\d{0,})?";
                    break;
                case extFieldDataType.Perc:
                    fieldMask = @"\d{0,9}(\R.\d{0,2})?";
                    break;
                case extFieldDataType.Time:
                    fieldMask = @"(1[0-2]|0?[1-9]):[0-5][0-9]:[0-5][0-9]:(AM|PM)";
                    break;
                case extFieldDataType.text:
                    fieldMask = @"(.*?)";
                    break;
            }
            
            // Choices are kept only when both lists have the same count, so each label has a
            // library value at the same index; otherwise both lists stay null and IsColSrc stays
            // false. The library list is stored as given, while the labels are copied into a new
            // collection.
            if (srcUI != null && srcUI.Count > 0 && srcUI.Count==srcLIB.Count)
            {
                optionLIB = srcLIB;
                IsColSrc = true;
                optionSrc = new ObservableCollection<string>();
                foreach (string str in srcUI)
                {
               
                    optionSrc.Add(str);
                }
            }
        }
        /// <summary>
        /// Copies every property, including the mask as already computed rather than rebuilding it
        /// from the data type. The copy gets its own choice lists, so editing its options leaves
        /// the source untouched.
        /// </summary>
        public AlgoExtParams(AlgoExtParams item)
        {
            fieldName = item.fieldName;
            fieldGrp = item.fieldGrp;
            fieldValue = item.fieldValue;
            fieldType = item.fieldType;
            fieldDataType = item.fieldDataType;
            fieldEnabled = item.fieldEnabled;
            fieldMask = item.fieldMask;
            IsColSrc = item.IsColSrc;

            if (item.optionSrc != null)
            {
                optionSrc = new ObservableCollection<string>();
                optionLIB = new List<string>();
                foreach (string str in item.optionSrc)
                {
                    optionSrc.Add(str);
                }
                foreach (string str in item.optionLIB)
                {
                    optionLIB.Add(str);
                }
            }
        }        
        public string fieldName
        {
            get { return _fieldName; }
            set
            {
                if (string.Equals(_fieldName, value, StringComparison.Ordinal))
                { return; }
                _fieldName = value;
                NotifyPropertyChanged(nameof(fieldName));
            }
        }
        public string fieldGrp
        {
            get { return _fieldGrp; }
            set
            {
                if (string.Equals(_fieldGrp, value, StringComparison.Ordinal))
                { return; }
                _fieldGrp = value;
                NotifyPropertyChanged(nameof(fieldGrp));
            }
        }        
        public string fieldMask
        {
            get { return _fieldMask; }
            set
            {
                if (string.Equals(_fieldMask, value, StringComparison.Ordinal))
                { return; }
                _fieldMask = value;
                NotifyPropertyChanged(nameof(fieldMask));
            }
        }
        public string fieldValue
        {
            get { return _fieldValue; }
            set
            {
                if (string.Equals(_fieldValue, value, StringComparison.Ordinal))
                { return; }
                _fieldValue = value;
                NotifyPropertyChanged(nameof(fieldValue));
            }
        }
        public bool fieldEnabled
        {
            get { return _fieldEnabled; }
            set
            {
                if (_fieldEnabled == value)
                { return; }
                _fieldEnabled = value;
                NotifyPropertyChanged(nameof(fieldEnabled));
            }
        }

        public bool IsColSrc
        {
            get { return _IsColSrc; }
            set
            {
                if (_IsColSrc == value)
                { return; }
                _IsColSrc = value;
                NotifyPropertyChanged(nameof(IsColSrc));
            }
        }

        public ObservableCollection<string> optionSrc
        {
            get { return _optionSrc; }
            set
            {
                if (Equals(_optionSrc, value))
                { return; }
                _optionSrc = value;
                NotifyPropertyChanged();
            }
        }

        public List<string> optionLIB
        {
            get { return _optionLIB; }
            set
            {
                if (Equals(_optionLIB, value))
                { return; }
                _optionLIB = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Maps a displayed label to its library value by position. For example, with optionSrc
        /// [Low, High] and optionLIB [L, H], High is at index 1 and returns H. Null, blank and
        /// unknown labels come back unchanged, and when labels repeat, IndexOf picks the first one.
        /// </summary>
        public string GetLibValue(string strUIVal)
        {
            if (string.IsNullOrWhiteSpace(strUIVal))
                return strUIVal;
            if (optionSrc != null && optionSrc.Contains(strUIVal))
            { 
                return optionLIB[optionSrc.IndexOf(strUIVal)]; 
            }
            return strUIVal;
        }
        /// <summary>
        /// Reverse of GetLibValue: in the same example, H returns High. Blank values and values
        /// missing from optionLIB come back as given.
        /// </summary>
        public string GetUIValue(string strLibVal)
        {
            if (string.IsNullOrWhiteSpace(strLibVal))
                return strLibVal;
            if (optionLIB != null && optionLIB.Contains(strLibVal))
            { 
                return optionSrc[optionLIB.IndexOf(strLibVal)]; 
            }
            return strLibVal;
        }
    }
}
