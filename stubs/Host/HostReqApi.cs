/*
 * Stand-in for the terminal's search API (IReqApi): finds the accounts or dealers of the host's
 * data file whose id contains the text, and answers them as one EntityList.
 */
using System.Linq;
using NorenPlugin;
using OmsProtos;

namespace Host
{
    public class HostReqApi : IReqApi
    {
        private readonly HostNorenApi api;

        public HostReqApi(HostNorenApi api)
        {
            this.api = api;
        }

        public bool SendEntitySearchUserId(OnResponse callBack, string searchText)
        {
            return Search(callBack, "Dealers", "Dealer", searchText);
        }

        public bool SendEntitySearchAccountId(OnResponse callBack, string searchText)
        {
            return Search(callBack, "Accounts", "Account", searchText);
        }

        /// <summary>
        /// The ids containing the text, ignoring case.
        /// </summary>
        public EntityList Find(string list, string item, string searchText)
        {
            var found = new EntityList();
            found.Entities.AddRange(api.Data.Items(list, item)
                .Select(e => (string)e.Attribute("Id"))
                .Where(id => id.IndexOf(searchText ?? "", System.StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(id => new EntityListItem { Id = id }));
            return found;
        }

        private bool Search(OnResponse callBack, string list, string item, string searchText)
        {
            EntityList found = Find(list, item, searchText);
            api.Post(() =>
            {
                callBack(found, false, null, api.SuccessCode);
                callBack(null, true, null, api.SuccessCode);
            });
            return true;
        }
    }
}
