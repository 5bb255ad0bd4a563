/*
 * Describes the type of a Jalmenex-protocol parameter's bytes, with no conversion code of its own.
 * A JalmenexParameterCommunication carries one of these classes as its Converter. Each class holds
 * the data length, plus any extra setting its type needs: a format, a clock template, error-code
 * texts, a time-stamp flag or boolean values. All of these are read-only and set in the
 * constructors. Several classes add no members at all, so their concrete type is the only thing
 * that sets them apart.
 */
using System.Collections.Generic;
using OwenioNet.DataConverter.Types;

namespace CommonFileConfigurationCommunication.Communications.JalmenexConverters
{
    /// <summary>
    /// The data type of a Jalmenex-protocol parameter and its size in bytes.
    /// </summary>
    public abstract class JalmenexConverter
    {
        /// <summary>
        /// The length is stored as given, with no check of its range or of whether it fits the
        /// type.
        /// </summary>
        protected JalmenexConverter(int dataLength)
        {
            DataLength = dataLength;
        }

        /// <summary>
        /// The size in bytes of the parameter's value on the device.
        /// </summary>
        public int DataLength { get; }
    }

    public class FloatConverter : JalmenexConverter
    {
        public FloatConverter(int dataLength, bool hasTimeStamp) : base(dataLength)
        {
            HasTimeStamp = hasTimeStamp;
        }

        /// <summary>
        /// Only kept here; nothing in this class reads the flag.
        /// </summary>
        public bool HasTimeStamp { get; }
    }

    /// <summary>
    /// A float whose listed raw values are error codes with their texts.
    /// </summary>
    public class FloatWithErrorCodeConverter : JalmenexConverter
    {
        public FloatWithErrorCodeConverter(int dataLength, bool hasTimeStamp, Dictionary<int, string> strings) : base(dataLength)
        {
            HasTimeStamp = hasTimeStamp;
            // The dictionary is assigned and not copied, so changes the caller makes to it later
            // show through Strings.
            Strings = strings;
        }

        public bool HasTimeStamp { get; }

        /// <summary>
        /// Raw code to text; a raw value missing from it is an ordinary float.
        /// </summary>
        public Dictionary<int, string> Strings { get; }
    }

    public abstract class FormattedConverter : JalmenexConverter
    {
        /// <summary>
        /// Abstract, so only the subclasses below can carry a format. The FormatStorageType comes
        /// from OwenioNet and is not interpreted here.
        /// </summary>
        protected FormattedConverter(int dataLength, FormatStorageType format) : base(dataLength)
        {
            Format = format;
        }

        public FormatStorageType Format { get; }
    }

    /// <summary>
    /// This class and the two after it add nothing to FormattedConverter; the type alone names the
    /// kind.
    /// </summary>
    public class StoredDotConverter : FormattedConverter
    {
        public StoredDotConverter(int dataLength, FormatStorageType format) : base(dataLength, format)
        {
        }
    }

    public class DecDotiConverter : FormattedConverter
    {
        public DecDotiConverter(int dataLength, FormatStorageType format) : base(dataLength, format)
        {
        }
    }

    public class SDecDotiConverter : FormattedConverter
    {
        public SDecDotiConverter(int dataLength, FormatStorageType format) : base(dataLength, format)
        {
        }
    }

    /// <summary>
    /// A clock value; the template tells which fields the bytes hold.
    /// </summary>
    public class TimeConverter : FormattedConverter
    {
        public TimeConverter(int dataLength, FormatStorageType format, byte clockTemplate) : base(dataLength, format)
        {
            // Kept as given, as a single byte; this class does not interpret the template.
            ClockTemplate = clockTemplate;
        }

        public byte ClockTemplate { get; }
    }

    public class ClkFrmConverter : FormattedConverter
    {
        /// <summary>
        /// Carries the same clock template as TimeConverter plus a flag for a human-readable date;
        /// both are kept as given.
        /// </summary>
        public ClkFrmConverter(int dataLength, FormatStorageType format, byte clockTemplate, bool isHumanReadableDate) : base(dataLength, format)
        {
            ClockTemplate = clockTemplate;
            IsHumanReadableDate = isHumanReadableDate;
        }

        public byte ClockTemplate { get; }

        public bool IsHumanReadableDate { get; }
    }

    public class BoolConverter : JalmenexConverter
    {
        public BoolConverter(int dataLength, BoolValue boolVals) : base(dataLength)
        {
            // The BoolValue from OwenioNet is kept unchanged and not interpreted here.
            BoolVals = boolVals;
        }

        public BoolValue BoolVals { get; }
    }

    /// <summary>
    /// This class and the three below hold only a data length; which one is used is the whole of
    /// its meaning.
    /// </summary>
    public class EnumConverter : JalmenexConverter
    {
        public EnumConverter(int dataLength) : base(dataLength)
        {
        }
    }

    /// <summary>
    /// An unsigned integer.
    /// </summary>
    public class UbConverter : JalmenexConverter
    {
        public UbConverter(int dataLength) : base(dataLength)
        {
        }
    }

    /// <summary>
    /// A signed integer.
    /// </summary>
    public class IntConverter : JalmenexConverter
    {
        public IntConverter(int dataLength) : base(dataLength)
        {
        }
    }

    public class StringConverter : JalmenexConverter
    {
        public StringConverter(int dataLength) : base(dataLength)
        {
        }
    }
}
