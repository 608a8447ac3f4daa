/*
 * Collects risk profile names from BluProfileList replies into one observable list that WPF
 * controls can bind to; names pile up across replies and nothing here removes them.
 */
using OmsProtos;
using System;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;

namespace SoldeNix
{
    public class BluProfilesStore
    {
        public ObservableCollection<string> _bluProfileStore { get; set; }
        public BluProfilesStore()
        {
            _bluProfileStore = new ObservableCollection<string>();
        }
        /// <summary>
        /// Blank or whitespace names and names already present are skipped, so a repeated reply
        /// adds only new names, in the order they first arrive.
        /// </summary>
        public void AddUpdate_BluProfiles(BluProfileList redList)
        {
            foreach (string profile in redList.ProfileNames)
            {
                if (!string.IsNullOrWhiteSpace(profile))
                {
                    if (!(_bluProfileStore.Contains(profile)))
                    {
                        _bluProfileStore.Add(profile);
                    }
                }
            }
        }        

    }
}
