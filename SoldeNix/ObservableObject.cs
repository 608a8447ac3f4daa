/*
 * Serves as the base for the grid row and property-grid classes, whose setters call
 * RaisePropertyChangedEvent so bound WPF controls refresh.
 */
using System.ComponentModel;

namespace SoldeNix
{
    public class ObservableObject : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChangedEvent(string propertyName)
        {
                // The handler is read into a local first, so an unsubscribe between the check and
                // the call cannot leave it null.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    var args = new PropertyChangedEventArgs(propertyName);
                    handler(this, args);
                }
        }
    }
}
