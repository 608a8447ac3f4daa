/*
 * Stand-in for the terminal's local database (IUFTDb), the part the algo plug-in needs: the scrip
 * master of the host's data file (AlgoScrips), looked up by its describing parts. HostScrips turns
 * the file's Scrip elements into ScripData once per data file, for this class and HostActions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using NorenPlugin;

namespace Host
{
    public partial class HostDb
    {
        public ScripData GetScripInfo(string exch, string instrument, string symbol, string optionType, string strike, string expiry)
        {
            return HostScrips.Of(data).FirstOrDefault(s =>
                Matches(s.Element, "Exchange", exch) && Matches(s.Element, "Instrument", instrument) && Matches(s.Element, "SymbolName", symbol)
                && Matches(s.Element, "OptionType", optionType) && Matches(s.Element, "Strike", strike) && Matches(s.Element, "Expiry", expiry))?.Scrip;
        }

        /// <summary>
        /// An empty part matches anything; otherwise the attribute must equal it, ignoring case.
        /// </summary>
        private static bool Matches(XElement e, string attribute, string value)
        {
            return string.IsNullOrWhiteSpace(value) || string.Equals((string)e.Attribute(attribute) ?? "", value.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The scrips of a data file, each with the element it was read from (which also holds its
    /// market values).
    /// </summary>
    public class HostScrips
    {
        private static readonly ConditionalWeakTable<HostData, List<HostScrips>> cache = new ConditionalWeakTable<HostData, List<HostScrips>>();

        public XElement Element { get; private set; }
        public ScripData Scrip { get; private set; }

        /// <summary>
        /// The same ScripData objects on every call for one data file.
        /// </summary>
        public static List<HostScrips> Of(HostData data)
        {
            return cache.GetValue(data, d => d.Items("AlgoScrips", "Scrip").Select(e => new HostScrips { Element = e, Scrip = ToScrip(e) }).ToList());
        }

        private static ScripData ToScrip(XElement e)
        {
            return new ScripData
            {
                Exchange = (string)e.Attribute("Exchange"),
                Segment = (string)e.Attribute("Segment"),
                Token = (string)e.Attribute("Token"),
                TradingSymbol = (string)e.Attribute("TradingSymbol"),
                SymbolName = (string)e.Attribute("SymbolName"),
                UniqueKey = (string)e.Attribute("UniqueKey"),
                OptionType = (string)e.Attribute("OptionType") ?? "",
                LotSize = (long?)e.Attribute("LotSize") ?? 1,
                TickSize = double.Parse((string)e.Attribute("TickSize") ?? "0.05", CultureInfo.InvariantCulture),
                PreciPoints = (int?)e.Attribute("PreciPoints") ?? 2,
                Multiplier = double.Parse((string)e.Attribute("Multiplier") ?? "1", CultureInfo.InvariantCulture),
                PriceMultiplier = double.Parse((string)e.Attribute("PriceMultiplier") ?? "1", CultureInfo.InvariantCulture)
            };
        }
    }
}
