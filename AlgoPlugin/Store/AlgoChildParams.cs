/*
 * Models one editable child parameter of an algorithm, with an input mask chosen from its data
 * type, an optional list of choices and a required switch. Each constructed instance registers
 * itself in AlgoEditorVModel.algoExeSettings under its field name. The required switch lives in
 * two linked properties: bIsRequired and SelectedOption set each other. Both drive fieldEnabled,
 * and switching the parameter off clears fieldValue. Every setter raises a change notification
 * only when the value really changes, and that check also stops the two linked setters from
 * calling each other forever.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;



using static AlgoPlugin.AlgoConstant;

namespace AlgoPlugin.Store
{
    public class AlgoChildParams : AlgoObservableObject
    {
        private string _fieldName;
        private string _fieldGrp;
        private string _fieldMask;
        private string _fieldValue;
        private string _abtField;
        private bool _fieldEnabled = true;
        private bool _IsColSrc;
        private ObservableCollection<string> _optionSrc;        
        public extFieldType fieldType;
        public extFieldDataType fieldDataType;
        private bool p_bIsRequired ;
        /// <summary>
        /// Public backing field of SelectedOption; writing it directly skips both the notification
        /// and the bIsRequired side effects.
        /// </summary>
        public string P_SelectedOption;
        
        public AlgoChildParams()
        {
        }
        /// <summary>
        /// Copies the choice labels into a new collection only when the list has at least one
        /// entry; a null or empty list leaves IsColSrc false and optionSrc null.
        /// </summary>
        public AlgoChildParams(string field,string grp,extFieldDataType dType,string abt = "", List<string> srcUI = null)
        {
            fieldName = field;
            fieldGrp = grp;
            fieldValue = string.Empty;
            fieldDataType = dType;
            abtField = abt;
            // Picks the editor mask by data type; any type not listed leaves fieldMask null. In
            // these DevExpress masks \R. stands for the culture's decimal separator, so Perc
            // accepts 12.50 but not 12.505, and Qty and Perc allow no minus sign.
            switch(dType)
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
                // Time is a 12-hour clock with colons before the seconds and before the AM/PM
                // marker, so 9:05:30:PM matches, while an hour of 13 or 00 does not.
                case extFieldDataType.Time:
                    fieldMask = @"(1[0-2]|0?[1-9]):[0-5][0-9]:[0-5][0-9]:(AM|PM)";
                    break;
                case extFieldDataType.text:
                    fieldMask = @"(.*?)";
                    break;
            }

            if (srcUI != null && srcUI.Count>0 )
            {
                IsColSrc = true;
                optionSrc = new ObservableCollection<string>();
                foreach (string str in srcUI)
                {
                    optionSrc.Add(str);
                }
                
            }
            // bIsRequired is already false here, so this line changes nothing. The next line does
            // the work: SelectedOption goes from null to Not Required, which sets fieldEnabled
            // false, so a new parameter starts disabled even though _fieldEnabled defaults to
            // true.
            bIsRequired = false;
            SelectedOption = "Not Required";
            // Registration comes last, so the stored object already has its mask, choices and
            // required state.
            AlgoEditorVModel.algoExeSettings.Add(field, this);
        }
        /// <summary>
        /// Differs from the other constructor in argument order and in how choices are taken: the
        /// given collection is stored as is, not copied, so later changes to it show up here. An
        /// empty but non-null collection still sets IsColSrc true.
        /// </summary>
        public AlgoChildParams(extFieldDataType dType,string field, string grp, string abt = "",  ObservableCollection<string> srcUI = null)
        {
            fieldName = field;
            fieldGrp = grp;
            fieldValue = string.Empty;
            fieldDataType = dType;
            abtField = abt;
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
            if (srcUI != null)
            {
                IsColSrc = true;
                optionSrc = srcUI;
            }

            bIsRequired = false;
            SelectedOption = "Not Required";
            AlgoEditorVModel.algoExeSettings.Add(field, this);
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
        public string abtField
        {
            get { return _abtField; }
            set
            {
                if (string.Equals(_abtField, value, StringComparison.Ordinal))
                { return; }
                _abtField = value;
                NotifyPropertyChanged(nameof(abtField));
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
                // Equals on collections compares references, so assigning a different collection
                // with the same items still raises the notification.
                if (Equals(_optionSrc, value))
                { return; }
                _optionSrc = value;
                NotifyPropertyChanged();
            }
        }

        public bool bIsRequired 
        { 
            get { return p_bIsRequired; } 
            set 
            { 
                if (p_bIsRequired == value) 
                { 
                    return; 
                } 
                p_bIsRequired = value; 
                NotifyPropertyChanged(); 

                // Trace for true: fieldEnabled becomes true, and an option of Not Required becomes
                // Required. The SelectedOption setter then sets bIsRequired true again, which
                // stops at the equality check because p_bIsRequired was already updated. Trace for
                // false: the field is disabled, its value is cleared and the option is reset to
                // Not Required.
                fieldEnabled = true;
                if (this.p_bIsRequired && SelectedOption == "Not Required")
                {
                    SelectedOption = "Required";
                }
                else if (!this.p_bIsRequired)
                {
                    fieldEnabled = false;
                    fieldValue = string.Empty;
                    SelectedOption = "Not Required";
                }
                RaisePropertyChangedEvent("bIsRequired");
            } 
        } 

        public string SelectedOption 
        { 
            get { return P_SelectedOption; } 
            set 
            { 
                if (string.Equals(P_SelectedOption, value, StringComparison.Ordinal)) 
                { return; } 
                P_SelectedOption = value; 
                NotifyPropertyChanged(); 
                 
                // Any non-empty option other than Not Required, including a choice label, counts
                // as required and enables the field. A null or empty option is only stored and has
                // no effect on bIsRequired or fieldEnabled.
                if (!string.IsNullOrEmpty(P_SelectedOption)) 
                { 
                    if (P_SelectedOption == "Not Required") 
                    { 
                        fieldEnabled = false; 
                        // Turning the parameter off through the option clears fieldValue inside
                        // the bIsRequired setter, but only if bIsRequired was true before; if it
                        // was already false the value is kept.
                        bIsRequired = false;
                    } 
                    else 
                    { 
                        fieldEnabled = true; 
                        bIsRequired = true;
                    }
                    RaisePropertyChangedEvent("bIsRequired");
                } 
            } 
        }
    }
}
