/*
 * Holds an index's exchange, token and name as plain settable properties; unlike the other store
 * types, it raises no change notifications.
 */
namespace AlgoPlugin.Store
{
    public class IndexItem
    {
        public IndexItem(string strExch, string strToken, string strIndex)
        {
            indexExch = strExch;
            indexToken = strToken;
            indexName = strIndex;
        }
        public string indexExch { get; set; }
        public string indexToken { get; set; }
        public string indexName { get; set; }
    }
}
