/*
 * The change-notifying bases the plug-in's models and view models derive from, taken from the
 * BluRisk part where it already has them: AlgoBaseVM is SoldeNix.BaseViewModel, ApiUtils (whose
 * ProtoDeSerializer reads replies carried in a Payload) is SoldeNix.NorenNORRELIXUtils, and
 * AlgoObservableObject is SoldeNix.ObservableObject with the two other names its derived classes
 * raise a change by. ViewModelOrg adds the Set helper the unused AlgoPlugin.ViewModelBase calls.
 */
global using AlgoBaseVM = SoldeNix.BaseViewModel;
global using ApiUtils = SoldeNix.NorenNORRELIXUtils;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AlgoPlugin
{
    public class AlgoObservableObject : SoldeNix.ObservableObject
    {
        /// <summary>
        /// Raises PropertyChanged for propertyName.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            RaisePropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Raises PropertyChanged for propertyName, by default the calling property.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            RaisePropertyChangedEvent(propertyName);
        }
    }

    public class ViewModelOrg : AlgoBaseVM
    {
        /// <summary>
        /// Stores value in field and raises PropertyChanged, unless it is equal to what field holds;
        /// returns whether it changed.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
