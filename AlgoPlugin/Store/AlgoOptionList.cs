/*
 * Describes one configurable algo option field for binding: its type code, name, free text, choice
 * list and current choice. A setter returns early when the new value is equal; otherwise it stores
 * the value through ViewModelBase and raises a change notification. The public fields for group,
 * combined flag and value raise no notification. ResetParams clears the choice and the text but
 * keeps the name and the list, so the same definition can be reused.
 */
namespace AlgoPlugin.Store
{
    using DevExpress.Mvvm;
    using System.Collections.Generic;

    public class AlgoOptionList : ViewModelBase
    {
        public int algoFieldType
        {
            get { return this.GetProperty(() => this.algoFieldType); }
            set
            {
                if (this.algoFieldType == value)
                {
                    return;
                }

                this.SetProperty(() => this.algoFieldType, value);
                this.RaisePropertyChanged("algoFieldType");
            }
        }

        public string fieldName
        {
            get { return this.GetProperty(() => this.fieldName); }
            set
            {
                // string.Equals treats two nulls as equal, so assigning null to an unset name does
                // nothing.
                if (string.Equals(this.fieldName, value))
                {
                    return;
                }

                this.SetProperty(() => this.fieldName, value);
                this.RaisePropertyChanged("fieldName");
            }
        }

        public string textValue
        {
            get { return this.GetProperty(() => this.textValue); }
            set
            {
                if (string.Equals(this.textValue, value))
                {
                    return;
                }

                this.SetProperty(() => this.textValue, value);
                this.RaisePropertyChanged("textValue");
            }
        }

        public string strAbt
        {
            get { return this.GetProperty(() => this.strAbt); }
            set
            {
                if (string.Equals(this.strAbt, value))
                {
                    return;
                }

                this.SetProperty(() => this.strAbt, value);
                this.RaisePropertyChanged("strAbt");
            }
        }

        public List<string> OptionsList
        {
            get { return this.GetProperty(() => this.OptionsList); }
            set
            {
                // List<string> keeps reference equality, so a new list with the same items still
                // notifies. Adding to or removing from the current list raises nothing.
                if (object.Equals(this.OptionsList, value))
                {
                    return;
                }

                this.SetProperty(() => this.OptionsList, value);
                this.RaisePropertyChanged("OptionsList");
            }
        }

        public string SelectedOption
        {
            get { return this.GetProperty(() => this.SelectedOption); }
            set
            {
                if (string.Equals(this.SelectedOption, value))
                {
                    return;
                }

                this.SetProperty(() => this.SelectedOption, value);
                this.RaisePropertyChanged("SelectedOption");
            }
        }

        public int selectedIndex
        {
            get { return this.GetProperty(() => this.selectedIndex); }
            set
            {
                if (this.selectedIndex == value)
                {
                    return;
                }

                this.SetProperty(() => this.selectedIndex, value);
                this.RaisePropertyChanged("selectedIndex");
            }
        }

        public AlgoConstant.prefGroup enumGroup;
        public bool bIsCombinedField;
        public string fieldValue;

        public AlgoOptionList()
        {
        }

        /// <summary>
        /// Only the name and options are set here. selectedIndex keeps the int default of 0, not
        /// -1, until ResetParams runs.
        /// </summary>
        public AlgoOptionList(string name, List<string> options)
        {
            fieldName = name;
            OptionsList = options;
        }

        public void ResetParams()
        {
            SelectedOption = string.Empty;
            // -1 is the index a WPF selector uses when nothing is chosen.
            selectedIndex = -1;
            textValue = string.Empty;
        }
    }
}
