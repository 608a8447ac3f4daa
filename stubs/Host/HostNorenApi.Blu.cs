/*
 * Stand-in for the terminal's server connection (INorenApi), the part the risk plug-in (BluRisk)
 * needs: it keeps the risk profiles ("BPF") and the account and dealer limits ("BLT") sent to it,
 * and answers the profile list, a profile's details, an entity's limits with its profile, and the
 * rule catalogue of the host's data file. Profiles may be seeded from the data file's
 * BluProfiles; values are kept as sent, money in paisa.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using OmsProtos;
using ProtoBuf;

namespace Host
{
    public partial class HostNorenApi
    {
        /// <summary>
        /// Risk profiles by name, in the order first stored.
        /// </summary>
        private readonly Dictionary<string, BluProfile> bluProfiles = new Dictionary<string, BluProfile>();

        /// <summary>
        /// Limits by the prefixed entity id they were sent with ("C-" accounts, "D-" dealers).
        /// </summary>
        private readonly Dictionary<string, BluLimits> bluLimits = new Dictionary<string, BluLimits>();

        partial void AddBluAnswers()
        {
            foreach (XElement p in Data.Items("BluProfiles", "BluProfile"))
            {
                BluProfile profile = BluProfileOf(p);
                bluProfiles[profile.ProfileName] = profile;
            }
            keepers["BPF"] = data =>
            {
                BluProfile profile = Decode<BluProfile>(data);
                bluProfiles[profile.ProfileName] = profile;
            };
            keepers["BLT"] = data =>
            {
                BluLimits limits = Decode<BluLimits>(data);
                bluLimits[limits.EntityId] = limits;
            };
            answers["bGtProflst"] = (data, echo) =>
            {
                var list = new BluProfileList();
                list.ProfileNames.AddRange(bluProfiles.Keys);
                return new IExtensible[] { list };
            };
            answers["bGtProfInf"] = (data, echo) =>
                Decode<BluProfileList>(data).ProfileNames.Where(bluProfiles.ContainsKey).Select(n => (IExtensible)bluProfiles[n]).ToList();
            answers["bGtPrms"] = (data, echo) =>
            {
                if (!bluLimits.TryGetValue(Decode<BluGetParamInput>(data).EntityId ?? "", out BluLimits limits))
                    return new IExtensible[0];
                BluProfile profile = bluProfiles.TryGetValue(limits.ProfileName ?? "", out BluProfile p) ? p : new BluProfile { ProfileName = limits.ProfileName };
                return new IExtensible[] { new BluParam { Limits = limits, Profile = profile } };
            };
            answers["bGtrulslst"] = (data, echo) => new IExtensible[] { BluRules() };
        }

        /// <summary>
        /// The rule catalogue: the OrderRule and PositionRule elements under Rules, as parallel lists.
        /// </summary>
        public BluRuleList BluRules()
        {
            var rules = new BluRuleList();
            foreach (XElement r in Data.Items("Rules", "OrderRule"))
            {
                rules.OrderRuleIds.Add((uint)r.Attribute("Id"));
                rules.OrderRuleNames.Add((string)r.Attribute("Name") ?? "");
                rules.OrderRuleSubTags.Add((string)r.Attribute("SubTag") ?? "");
                rules.OrderRuleHelps.Add((string)r.Attribute("Help") ?? "");
            }
            foreach (XElement r in Data.Items("Rules", "PositionRule"))
            {
                rules.PositionRuleIds.Add((uint)r.Attribute("Id"));
                rules.PositionRuleNames.Add((string)r.Attribute("Name") ?? "");
                rules.PositionRuleSubTags.Add((string)r.Attribute("SubTag") ?? "");
                rules.PositionRuleHelps.Add((string)r.Attribute("Help") ?? "");
            }
            return rules;
        }

        /// <summary>
        /// A profile from a BluProfile element: Name, the limits as attributes of the message's
        /// names (absent ones are 0), and OrderRules/PositionRules as space-separated rule ids.
        /// </summary>
        private static BluProfile BluProfileOf(XElement p)
        {
            double Value(string name) => (double?)p.Attribute(name) ?? 0;
            uint[] Ids(string name) => ((string)p.Attribute(name) ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(uint.Parse).ToArray();
            return new BluProfile
            {
                ProfileName = (string)p.Attribute("Name"),
                SingleOrderQty = Value("SingleOrderQty"),
                SingleOrderQtySoft = Value("SingleOrderQtySoft"),
                SingleOrderValue = Value("SingleOrderValue"),
                SingleOrderValueSoft = Value("SingleOrderValueSoft"),
                LtpChangePerc = Value("LtpChangePerc"),
                LtpChangePercSoft = Value("LtpChangePercSoft"),
                IntrinsicPerc = Value("IntrinsicPerc"),
                IntrinsicPercSoft = Value("IntrinsicPercSoft"),
                OrderRuleIds = Ids("OrderRules"),
                PositionRuleIds = Ids("PositionRules")
            };
        }
    }
}
