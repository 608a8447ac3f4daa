/*
 * Lets bound views track property changes; the event starts with an empty handler, so raising it
 * never needs a null check.
 */
using System.ComponentModel;

namespace SoldeNix
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = delegate { return; };
        public void OnPropertyChanged(string PropName)
        {
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(PropName));
        }
    }
}
