/*
 * Stores a time zone on the device as a signed UTC offset in minutes.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;


namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class TimeZoneConverter : SignedModbusConverter
    {
        public TimeZoneConverter(int dataLength) : base(dataLength)
        {
        }

        public override object Convert(byte[] rawValue)
        {
            long minutes = ConvertSigned(rawValue);
            // Picks the first system zone with that base offset and falls back to UTC; zones that
            // share an offset cannot be told apart, so a round trip may return a different zone.
            return TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(tz => tz.BaseUtcOffset == TimeSpan.FromMinutes(minutes)) ?? TimeZoneInfo.Utc;
        }

        public override byte[] ConvertBack(object value)
        {
            long minutes = System.Convert.ToInt64(((TimeZoneInfo) value).BaseUtcOffset.TotalMinutes);
            return ConvertBackSigned(minutes);
        }
    }
}
