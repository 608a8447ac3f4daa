/*
 * Stand-in for the terminal SDK (assembly NorenPlugin): the data the terminal hands its plug-ins
 * about a scrip, an account and a basket order, and the exchange preference of quantities in lots.
 */
using System;
using System.Collections.Generic;
using OmsProtos;
using static NorenPlugin.ApiConstants;

namespace NorenPlugin
{
    /// <summary>
    /// One tradable scrip of the terminal's scrip master. Prices are in rupees; PreciPoints is the
    /// number of decimals prices carry.
    /// </summary>
    public class ScripData
    {
        public string Exchange { get; set; }
        public string Segment { get; set; }
        public string Token { get; set; }
        public string TradingSymbol { get; set; }
        public string SymbolName { get; set; }

        /// <summary>
        /// Shared by the scrips of one security on every exchange.
        /// </summary>
        public string UniqueKey { get; set; }

        public string OptionType { get; set; }
        public long LotSize { get; set; }
        public double TickSize { get; set; }
        public int PreciPoints { get; set; }
        public double Multiplier { get; set; }
        public double PriceMultiplier { get; set; }
    }

    /// <summary>
    /// An account the terminal knows.
    /// </summary>
    public class AccountInfo
    {
        public string AcctId { get; set; }
    }

    /// <summary>
    /// A basket, line or sub-line order the terminal opens the algo entry for, with the executor
    /// already running on it, if any. Prices are in rupees, quantities as the exchange shows them.
    /// </summary>
    public class AlgoBasketOrderInfo
    {
        public ScripData scripInfo { get; set; }
        public AlgoExecutor AlgoExeInfo { get; set; }

        /// <summary>
        /// The order's server message: a BasketOrderParams or a teaAlgoExecutor.
        /// </summary>
        public object args { get; set; }

        public BluType bluType { get; set; }
        public AlgoEntryMode algoWinMode { get; set; }
        public string BasketId { get; set; }
        public string LineId { get; set; }
        public string SubLineId { get; set; }
        public string Exchange { get; set; }
        public string TransType { get; set; }
        public string PriceType { get; set; }
        public string BasketLogic { get; set; }
        public string OwnerId { get; set; }
        public string UserId { get; set; }
        public string AcctId { get; set; }
        public string SrcUserId { get; set; }
        public string CustFirm { get; set; }
        public string Product { get; set; }
        public string OrdDur { get; set; }
        public string OrdSrc { get; set; }
        public string TargetSubId { get; set; }
        public string AlgoVariant { get; set; }
        public string SoftPrice { get; set; }

        /// <summary>
        /// "user|qty|price|soft": the values picked by default.
        /// </summary>
        public string defPick { get; set; }

        public double PriceToFill { get; set; }
        public long TotQty { get; set; }
        public long UnAlocQty { get; set; }
        public long UnPlacedQty { get; set; }
        public long MaxQtyToPlace { get; set; }
    }

    /// <summary>
    /// The user's exchange preferences: exchanges whose quantities are entered and shown in lots.
    /// </summary>
    public static class ExchangePref
    {
        private static readonly HashSet<string> lotExchanges = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static bool IsExchLoggedInLots(string exch)
        {
            return exch != null && lotExchanges.Contains(exch);
        }

        /// <summary>
        /// Set by the terminal from the user's preferences.
        /// </summary>
        public static void SetExchLoggedInLots(string exch, bool bInLots)
        {
            if (bInLots)
                lotExchanges.Add(exch);
            else
                lotExchanges.Remove(exch);
        }
    }
}
