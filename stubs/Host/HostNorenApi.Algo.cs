/*
 * Stand-in for the terminal's server connection (INorenApi), the part the algo plug-in needs:
 * subscriptions to pushed messages, kept by key so the host can publish to them, and the region of
 * the data file's AlgoRegion. At start the user's exchanges traded in lots are applied.
 */
using System.Collections.Generic;
using NorenPlugin;
using ProtoBuf;

namespace Host
{
    public partial class HostNorenApi
    {
        private readonly Dictionary<string, List<NorenApiPublish>> subscribers = new Dictionary<string, List<NorenApiPublish>>();

        partial void AddAlgoAnswers()
        {
            Actions.ApplyExchangePrefs();
        }

        public string GetRegionId()
        {
            return (string)Data.Root.Element("AlgoRegion")?.Attribute("Id") ?? "";
        }

        public bool NorenApi_Subscribe(string key, NorenApiPublish handler, RequestEndPoint endPoint)
        {
            if (!subscribers.TryGetValue(key, out var list))
                subscribers[key] = list = new List<NorenApiPublish>();
            list.Add(handler);
            return true;
        }

        /// <summary>
        /// Pushes msg to every handler subscribed under key.
        /// </summary>
        public void Publish(string key, IExtensible msg)
        {
            if (!subscribers.TryGetValue(key, out var list))
                return;
            byte[] data = Encode(msg);
            string[] keys = { key };
            Post(() =>
            {
                foreach (NorenApiPublish handler in list.ToArray())
                    handler.OnMessage(data, keys);
            });
        }
    }
}
