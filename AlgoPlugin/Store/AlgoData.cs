/*
 * Exposes AlgoPluginStore's shared algorithm name collection as a bindable view-model property.
 */
namespace AlgoPlugin.Store
{
    using System.Collections.ObjectModel;

    public class AlgoData : AlgoBaseVM
    {
        public ObservableCollection<string> algoNames => AlgoPluginStore.algoNames;

        public AlgoData()
        {
        }
    }
}
