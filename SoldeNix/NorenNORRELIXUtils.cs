/*
 * Provides stateless helpers used across the add-in. They cover protobuf-net encoding of request
 * and reply messages, which returns null or default on failure instead of throwing. They also
 * convert Unix seconds to Indian local time, scale between rupees and paisa, and run an action on
 * the UI thread after a delay.
 */
using System;
using System.IO;
using ProtoBuf;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace SoldeNix
{
    public static class NorenNORRELIXUtils
    {
        /// <summary>
        /// A null record, or any serialization exception, gives null, which callers then send as
        /// the message body.
        /// </summary>
        public static byte[] ProtoSerialize<T>(T record) where T : class
        {
            if (null == record)
                return null;

            try
            {
                using var stream = new MemoryStream();
                Serializer.Serialize(stream, record);
                return stream.ToArray();
            }
            catch(Exception) { return null; }

        }
        /// <summary>
        /// A null or undecodable buffer, including the ArgumentNullException from MemoryStream, is
        /// caught and gives default(T).
        /// </summary>
        public static T ProtoDeSerializer<T>(byte[] record)
        {
            try
            {
                using var stream = new MemoryStream(record);
                return Serializer.Deserialize<T>(stream);
            }
            catch(Exception) { return default; }

        }
        public static readonly DateTime epoch = new(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
        /// <summary>
        /// Counts seconds from the epoch, so 60 gives one minute past it.
        /// </summary>
        public static DateTime FromUnixTime(long unixTime)
        {
            return epoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// If this time zone id is not found on the machine, the lookup throws during static setup
        /// and the whole class becomes unusable.
        /// </summary>
        public static TimeZoneInfo INDIAN_ZONE = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");

        /// <summary>
        /// The epoch's Unspecified kind lets ConvertTimeFromUtc treat the value as UTC. An
        /// out-of-range value, which makes AddSeconds throw, is caught and returns
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime GetDate(long lValue)
        {
            DateTime oTimeStamp;
            oTimeStamp = new DateTime();
            try
            {
                oTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(FromUnixTime(lValue), INDIAN_ZONE);
            }
            catch
            {

            }
            return oTimeStamp;
        }

        /// <summary>
        /// For example, 12.5 rupees times the default 100 gives 1250.
        /// </summary>
        public static double dConvertRupeesToPaisa(double dVal, uint PriceMultiplier = 100)
        {
            return (dVal * PriceMultiplier);
        }
        /// <summary>
        /// Divides by PriceDivisor (100 by default) and rounds to two places with Decimal.Round,
        /// which rounds halves to even. So 12345 gives 123.45 and 12.5 gives 0.12. NaN, infinities and values too large for
        /// decimal throw in the conversion and return 0.
        /// </summary>
        public static double dConvertPaisaToRupees(double dValueIn, uint PriceDivisor = 100)
        {
            try
            {
                if (dValueIn == 0) return 0;
                double dValue = dValueIn / PriceDivisor;
                return Decimal.ToDouble(Decimal.Round(Convert.ToDecimal(dValue), 2));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Starts a background task that sleeps iDelay milliseconds and then queues the action on
        /// the WPF dispatcher. The action therefore runs on the UI thread. The function returns
        /// true at once, before the action has run.
        /// </summary>
        public static Func<int, Action, bool> ExecuteWithDelay = (int iDelay, Action DelayedAction) =>
        {
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(iDelay);
                Application.Current.Dispatcher.InvokeAsync(DelayedAction);
            });
            return true;
        };
    }
}
