/*
 * Stand-in for the terminal SDK (assembly NorenPlugin): the conversions between what the user
 * types and what the server takes. Text parses leniently (group separators allowed) and gives 0
 * when it does not parse. Prices go to the server in the scrip's smallest unit ("paisa"):
 * rupees times 10^PreciPoints, 100 when no scrip is known. Quantities of exchanges the user trades
 * in lots are shown in lots and sent in units. Times on the wire are Unix seconds.
 */
using System;
using System.Globalization;

namespace NorenPlugin
{
    public static class GeneralConvertor
    {
        private const NumberStyles IntStyle = NumberStyles.Integer | NumberStyles.AllowThousands;
        private const NumberStyles RealStyle = NumberStyles.Float | NumberStyles.AllowThousands;
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Indian Standard Time, UTC+05:30 all year.
        /// </summary>
        public static readonly TimeZoneInfo INDIAN_ZONE =
            TimeZoneInfo.CreateCustomTimeZone("India Standard Time", TimeSpan.FromMinutes(330), "India Standard Time", "India Standard Time");

        #region Text to numbers

        public static double GetDoubleValue(string strIn)
        {
            return double.TryParse(strIn?.Trim(), RealStyle, CultureInfo.CurrentCulture, out double d) ? d : 0;
        }

        public static long GetLongValue(string strIn)
        {
            return long.TryParse(strIn?.Trim(), IntStyle, CultureInfo.CurrentCulture, out long l) ? l : 0;
        }

        public static int GetIntValue(string strIn)
        {
            return int.TryParse(strIn?.Trim(), IntStyle, CultureInfo.CurrentCulture, out int i) ? i : 0;
        }

        public static ulong GetULongValue(string strIn)
        {
            return ulong.TryParse(strIn?.Trim(), IntStyle, CultureInfo.CurrentCulture, out ulong u) ? u : 0;
        }

        public static long ConvertStringToLong(string strIn)
        {
            return GetLongValue(strIn);
        }

        public static ulong ConvertStringToUlong(string strIn)
        {
            return GetULongValue(strIn);
        }

        /// <summary>
        /// "true" in any case or "1".
        /// </summary>
        public static bool GetBoolValue(string strIn)
        {
            strIn = strIn?.Trim();
            return strIn == "1" || (bool.TryParse(strIn, out bool b) && b);
        }

        #endregion

        #region Prices

        /// <summary>
        /// Paisa per rupee of the scrip: 10^PreciPoints, or 100 without a scrip.
        /// </summary>
        private static long PriceDivisor(ScripData scripData)
        {
            return scripData == null ? 100 : (long)Math.Pow(10, scripData.PreciPoints);
        }

        public static long ConvertRupeesToPaisa(double dRupees, ScripData scripData)
        {
            return (long)Math.Round(dRupees * PriceDivisor(scripData), MidpointRounding.AwayFromZero);
        }

        public static long ConvertRupeesToPaisa(string strRupees, ScripData scripData)
        {
            return ConvertRupeesToPaisa(GetDoubleValue(strRupees), scripData);
        }

        /// <summary>
        /// Rupees in text to paisa with a given number of paisa per rupee.
        /// </summary>
        public static long lConvertRupeesToPaisa(string strRupees, uint divisor)
        {
            return (long)Math.Round(GetDoubleValue(strRupees) * divisor, MidpointRounding.AwayFromZero);
        }

        public static double ConvertPaisaToRupees(long lPaisa, ScripData scripData)
        {
            int preci = scripData?.PreciPoints ?? 2;
            return Math.Round((double)lPaisa / PriceDivisor(scripData), preci, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Paisa to rupees in text with a given number of paisa per rupee.
        /// </summary>
        public static string ConvertPaisaToRupees(long lPaisa, double divisor)
        {
            return (lPaisa / divisor).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Paisa to rupees in text with the scrip's decimals.
        /// </summary>
        public static string ConvertPaisaToRupees_STR(long lPaisa, ScripData scripData)
        {
            return ConvertPaisaToRupees(lPaisa, scripData).ToString(GetPriceFormat(scripData), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The numeric format showing the scrip's decimals, e.g. "F2".
        /// </summary>
        public static string GetPriceFormat(ScripData scripData)
        {
            return "F" + (scripData?.PreciPoints ?? 2).ToString(CultureInfo.InvariantCulture);
        }

        public static double GetInPreci(double dValue, int iPreci)
        {
            return Math.Round(dValue, Math.Max(0, Math.Min(15, iPreci)), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The price's magnitude on the nearest multiple of the tick size.
        /// </summary>
        public static double RoundOffToTickSize(double dPrice, ScripData scripData)
        {
            return RoundToTick(dPrice, scripData, 0);
        }

        /// <summary>
        /// The price's magnitude on a multiple of the tick size: down for a buy, up for a sell, so
        /// the price never gets worse for the side.
        /// </summary>
        public static double RoundOffToTickSize(double dPrice, ScripData scripData, bool bIsBuy)
        {
            return RoundToTick(dPrice, scripData, bIsBuy ? -1 : 1);
        }

        /// <summary>
        /// iDir -1 rounds down, 1 up, 0 to the nearest tick.
        /// </summary>
        private static double RoundToTick(double dPrice, ScripData scripData, int iDir)
        {
            long lPaisa = ConvertRupeesToPaisa(Math.Abs(dPrice), scripData);
            long lTick = scripData == null ? 0 : ConvertRupeesToPaisa(scripData.TickSize, scripData);
            if (lTick > 0)
            {
                long lRem = lPaisa % lTick;
                lPaisa -= lRem;
                if (lRem != 0 && (iDir > 0 || (iDir == 0 && lRem * 2 >= lTick)))
                    lPaisa += lTick;
            }
            return ConvertPaisaToRupees(lPaisa, scripData);
        }

        #endregion

        #region Quantities

        /// <summary>
        /// The quantity the user sees to units: lots times the lot size where the exchange is
        /// traded in lots.
        /// </summary>
        public static long GetActualQty(long lQty, ScripData scripData)
        {
            if (scripData == null || scripData.LotSize <= 0 || !ExchangePref.IsExchLoggedInLots(scripData.Exchange))
                return lQty;
            return lQty * scripData.LotSize;
        }

        /// <summary>
        /// Units to the quantity the user sees: whole lots where the exchange is traded in lots.
        /// </summary>
        public static long GetDisplayQty(long lQty, ScripData scripData)
        {
            if (scripData == null || scripData.LotSize <= 0 || !ExchangePref.IsExchLoggedInLots(scripData.Exchange))
                return lQty;
            return lQty / scripData.LotSize;
        }

        #endregion

        #region Time

        /// <summary>
        /// Unix seconds to a UTC time.
        /// </summary>
        public static DateTime FromUnixTime(long lSeconds)
        {
            return UnixEpoch.AddSeconds(lSeconds);
        }

        #endregion
    }
}
