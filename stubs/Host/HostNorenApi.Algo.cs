/*
 * Stand-in for the terminal's server connection (INorenApi), the part the algo plug-in needs. It
 * keeps the algo definitions (by wire name), their default values and the distributions (name to
 * scrip group) in memory, seeded from the data file's AlgoDefinitions and Distributions, and
 * answers from them: the algo list, definitions by name (an unknown name is refused), a created or
 * updated definition (refused without a name), a deleted one, the default values, the distribution
 * names and a created distribution. The scrip groups, the exchanges whose algo ID is mandatory
 * (Config) and the index list (Indexes) come from the data file. A seeded message is written as an
 * element named after its type whose attributes are its properties. Nothing here changes the
 * default values, so a subscription to them gets no pushes. The region is the data file's
 * AlgoRegion. At start the user's exchanges traded in lots are applied.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using NorenPlugin;
using OmsProtos;
using ProtoBuf;

namespace Host
{
    public partial class HostNorenApi
    {
        /// <summary>
        /// Algo definitions by wire name, in the order first stored.
        /// </summary>
        private readonly Dictionary<string, AlgoDefinition> algoDefs = new Dictionary<string, AlgoDefinition>();

        /// <summary>
        /// Default-value records of the algos, each for the scope it names.
        /// </summary>
        private readonly List<Algodetails> algoDefValues = new List<Algodetails>();

        /// <summary>
        /// Distribution names to the scrip group each is built on.
        /// </summary>
        private readonly Dictionary<string, string> distributions = new Dictionary<string, string>();

        partial void AddAlgoAnswers()
        {
            Actions.ApplyExchangePrefs();
            foreach (XElement d in Data.Items("AlgoDefinitions", "AlgoDefinition"))
            {
                AlgoDefinition algoDef = MessageOf<AlgoDefinition>(d);
                if (d.Element("ExecutorData") != null)
                    algoDef.ExecutorData = MessageOf<AlgoExecutor>(d.Element("ExecutorData"));
                algoDefs[algoDef.AlgoName] = algoDef;
            }
            algoDefValues.AddRange(Data.Items("AlgoDefinitions", "Algodetails").Select(MessageOf<Algodetails>));
            foreach (XElement d in Data.Items("Distributions", "Distribution"))
                distributions[(string)d.Attribute("Name")] = (string)d.Attribute("ScripGroup");

            answers["tnGtAlgDefLst"] = (data, echo) => new IExtensible[] { KeysOf(algoDefs.Keys) };
            // The known definitions asked for; a name not held refuses the request.
            answers["tnGtAlgDefInf"] = (data, echo) =>
            {
                List<string> names = Decode<KeyFields>(data).Keys;
                string[] unknown = names.Where(n => !algoDefs.ContainsKey(n)).ToArray();
                if (unknown.Length > 0)
                    rejection = "Unknown algo " + string.Join(", ", unknown);
                return names.Where(algoDefs.ContainsKey).Select(n => (IExtensible)algoDefs[n]).ToList();
            };
            // The reply is only the closing call; the request's echo carries the algo name back. A
            // definition whose wire name has no algo name before its variant code is refused.
            answers["tnCrAlgDef"] = (data, echo) =>
            {
                AlgoDefinition algoDef = Decode<AlgoDefinition>(data);
                if (string.IsNullOrWhiteSpace(algoDef.AlgoName.Split('_')[0]))
                    rejection = "An algo definition needs a name";
                else
                    algoDefs[algoDef.AlgoName] = algoDef;
                return new IExtensible[0];
            };
            keepers["tnDlAlgDef"] = data =>
            {
                foreach (string name in Decode<KeyFields>(data).Keys)
                    algoDefs.Remove(name);
            };
            answers["slGtAllAD"] = (data, echo) => algoDefValues.ToList<IExtensible>();
            answers["tnGtDisLst"] = (data, echo) => new IExtensible[] { KeysOf(distributions.Keys) };
            answers["nddGtDistGrp"] = (data, echo) => new IExtensible[] { KeysOf(ScripGroups()) };
            // The keys are the distribution's name, then its scrip group.
            answers["nddCrtDist"] = (data, echo) =>
            {
                List<string> keys = Decode<KeyFields>(data).Keys;
                if (keys.Count < 2 || string.IsNullOrWhiteSpace(keys[0]) || !ScripGroups().Contains(keys[1]))
                    return new IExtensible[] { new GenAck { ReqStatus = "NOK", RejReason = "A distribution needs a name and a known scrip group" } };
                distributions[keys[0]] = keys[1];
                return new IExtensible[] { new GenAck { ReqStatus = "OK" } };
            };
            answers["cfgGetGroup"] = (data, echo) => new IExtensible[]
            {
                new ConfigData { Data = string.Join("|", Data.Items("Config", "MandatoryAlgoId").Select(e => (string)e.Attribute("Exchange"))) }
            };
            answers["tnGtIdxLst"] = (data, echo) => Data.Items("Indexes", "Index").GroupBy(e => (string)e.Attribute("ExchSeg")).Select(g =>
            {
                var indexData = new Indexdata { ExchSeg = g.Key };
                indexData.IndexNames.AddRange(g.Select(e => (string)e.Attribute("Name")));
                indexData.IndexTokens.AddRange(g.Select(e => (string)e.Attribute("Token")));
                return (IExtensible)indexData;
            }).ToList();
        }

        /// <summary>
        /// The names of the data file's scrip groups.
        /// </summary>
        private List<string> ScripGroups()
        {
            return Data.Items("ScripGroups", "ScripGroup").Select(e => (string)e.Attribute("Name")).ToList();
        }

        private static KeyFields KeysOf(IEnumerable<string> keys)
        {
            var keyFields = new KeyFields();
            keyFields.Keys.AddRange(keys);
            return keyFields;
        }

        /// <summary>
        /// A message with each attribute of the element set on the property of the same name.
        /// </summary>
        private static T MessageOf<T>(XElement e) where T : new()
        {
            T msg = new T();
            foreach (XAttribute a in e.Attributes())
            {
                PropertyInfo property = typeof(T).GetProperty(a.Name.LocalName) ?? throw new InvalidDataException(typeof(T).Name + " has no " + a.Name.LocalName);
                property.SetValue(msg, Convert.ChangeType(a.Value, property.PropertyType, CultureInfo.InvariantCulture));
            }
            return msg;
        }

        public string GetRegionId()
        {
            return (string)Data.Root.Element("AlgoRegion")?.Attribute("Id") ?? "";
        }

        /// <summary>
        /// Nothing is pushed, so the handler is not kept.
        /// </summary>
        public bool NorenApi_Subscribe(string key, NorenApiPublish handler, RequestEndPoint endPoint)
        {
            return true;
        }
    }
}
