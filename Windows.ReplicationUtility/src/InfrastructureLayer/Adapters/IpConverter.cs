/*
 * Lets a bound or property-grid value accept only dotted IPv4 text. Strings convert in both
 * directions as the same object, but converting from input first checks the text for four decimal
 * octets from 0 to 255. Any other text raises a FormatException carrying a localised message.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Windows.ReplicationUtility.InfrastructureLayer.Adapters
{
    public sealed class IpConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var regex = new Regex("^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$");
            // Convert.ToString turns null into an empty string, which fails the match and so
            // throws.
            if (!regex.IsMatch(Convert.ToString(value)))
            {
                throw new FormatException(Properties.Resources.IpValidationError);
            }
            // The original object is returned as is; leading zeros are not removed.
            return value;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (destinationType == typeof(string))
            {
                return value;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
