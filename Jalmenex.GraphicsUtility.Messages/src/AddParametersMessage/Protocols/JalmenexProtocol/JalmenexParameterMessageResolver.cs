/*
 * Converts a project parameter whose communication settings are JalmenexParameterCommunication
 * into a JalmenexParameterMessage. GetParameterMessage copies id, names, channel, index and hash,
 * and turns the current value into a default-value string. It then switches on the concrete
 * converter type to choose both the converter data subclass and the JalmenexType tag. A converter
 * class not listed in the switch keeps plain base data tagged ASCII. For every type, the data
 * length comes from the converter.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol
{
    using Configurer.CommonObjects.ConfigurationClasses;
    using Configurer.CommonObjects.ValueTypes;
    using CommonFileConfigurationCommunication.Communications;
    using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol.Converter;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services;
    using System.Collections.Generic;
    using System.Linq;

    public class JalmenexParameterMessageResolver : IParameterMessageResolver
    {
        public bool IsParameterSatisfied(Parameter parameter)
        {
            return parameter.CommunicationParameters is JalmenexParameterCommunication;
        }

        /// <summary>
        /// Caller must first check IsParameterSatisfied; the cast and the Converter access assume a
        /// Jalmenex parameter.
        /// </summary>
        public ParameterMessage GetParameterMessage(Parameter parameter)
        {
            var paramCommunication = parameter.CommunicationParameters as JalmenexParameterCommunication;
            var convertWrapper = paramCommunication.Converter;
            var defaultValue = GetParameterDefaultValue(parameter);

            var msg = new JalmenexParameterMessage(parameter.Id, parameter.Name, parameter.FullName, parameter.ParameterType, defaultValue)
            {
                ChanelIndex = paramCommunication?.ChannelIndex ?? 0,
                Index = paramCommunication?.Index,
                Hash = paramCommunication?.Hash ?? string.Empty,
                JalmenexConverterData = GetParamConverterData(paramCommunication, parameter, out var jalmenexType),
                DataLength = convertWrapper.DataLength,
                JalmenexType = jalmenexType,
            };

            return msg;
        }


        /// <summary>
        /// For enums, the default becomes the possible-value entry at the selected position. For
        /// example, SelectedValue 1 with three entries gives entry 1, while SelectedValue 3 fails
        /// the bound check and keeps parameter.Value itself. The chosen object's ToString is what
        /// is returned.
        /// </summary>
        private string GetParameterDefaultValue(Parameter parameter)
        {
            object defaultValue = parameter.Value;
            if (parameter.ParameterType == ElementType.Enum)
            {
                var enumValue = parameter.Value as EnumValue;

                if (enumValue.SelectedValue.Value < enumValue.ElementPossibleValues.Count)
                {
                    defaultValue = enumValue.ElementPossibleValues[enumValue.SelectedValue.Value];
                }
            }

            return defaultValue.ToString();
        }

        /// <summary>
        /// Keys each possible value by its numeric Value widened to long, with its Title as the
        /// text. A non-enum value or a missing list yields an empty map, and duplicate Values make
        /// ToDictionary throw.
        /// </summary>
        private static Dictionary<long, string> GetPossibleEnumValues(Parameter parameter)
        {
            var element = parameter.Value as EnumValue;
            return element?.ElementPossibleValues?.ToDictionary(x => (long)x.Value, x => x.Title) ??
                   new Dictionary<long, string>();
        }

        private static JalmenexParameterConverterData GetParamConverterData(JalmenexParameterCommunication paramCommunication, Parameter parameter, out JalmenexType jalmenexType)
        {
            int dataLength = paramCommunication.Converter.DataLength;

            // These defaults cover any converter class the switch does not match, so the out
            // parameter is assigned on every path.
            jalmenexType = JalmenexType.ASCII;
            JalmenexParameterConverterData ans = new JalmenexParameterConverterData(dataLength);

            // Case patterns are tested top to bottom, so a converter matching several patterns
            // takes the first. FloatWithErrorCodeConverter is therefore checked before
            // FloatConverter.
            switch (paramCommunication.Converter)
            {
                // Only this case copies the converter's Strings, into a new dictionary, so the
                // message does not share the converter's collection. WithErrorCode comes from the
                // parameter's desired view, not from the converter.
                case FloatWithErrorCodeConverter converter:
                    ans = new JalmenexFloatParameterConverterData(dataLength)
                    {
                        HasTimestamp = converter.HasTimeStamp,
                        WithErrorCode = parameter.DesiredView == ElementDesiredView.FormattedWithEC,
                        Strings = converter.Strings.ToDictionary(x => x.Key, x => x.Value),
                    };
                    jalmenexType = JalmenexType.Float;
                    break;
                // The plain float case leaves Strings as the empty map from the property
                // initializer.
                case FloatConverter converter:
                    ans = new JalmenexFloatParameterConverterData(dataLength)
                    {
                        HasTimestamp = converter.HasTimeStamp,
                        WithErrorCode = parameter.DesiredView == ElementDesiredView.FormattedWithEC,
                    };
                    jalmenexType = JalmenexType.Float;
                    break;
                case StoredDotConverter converter:
                    ans = new JalmenexFormattedParameterConverterData(converter.Format, dataLength);
                    jalmenexType = JalmenexType.STORED_DOT;
                    break;
                // The initializer sets the same format the constructor already received. The
                // result differs from the StoredDot and signed cases only in its type tag.
                case DecDotiConverter converter:
                    ans = new JalmenexFormattedParameterConverterData(converter.Format, dataLength) { FormatStorageType = converter.Format };
                    jalmenexType = JalmenexType.DEC_dot;
                    break;
                case SDecDotiConverter converter:
                    ans = new JalmenexFormattedParameterConverterData(converter.Format, dataLength);
                    jalmenexType = JalmenexType.DEC_dot_SGND;
                    break;
                case BoolConverter converter:
                    var boolValue = converter.BoolVals;
                    ans = new JalmenexBoolParameterConverterData(dataLength)
                    {
                        BoolValue = boolValue,
                    };
                    jalmenexType = JalmenexType.Bool;
                    break;
                // Enum titles are read from the parameter's value, not from the converter, which
                // this pattern does not capture.
                case EnumConverter:
                    var possibleVals = GetPossibleEnumValues(parameter);
                    ans = new JalmenexEnumParameterConverterData(dataLength, possibleVals);
                    jalmenexType = JalmenexType.Enum;
                    break;
                // Unsigned and integer types carry only the size.
                case UbConverter x:
                    ans = new JalmenexParameterConverterData(dataLength);
                    jalmenexType = JalmenexType.U;
                    break;
                case IntConverter x:
                    ans = new JalmenexParameterConverterData(dataLength);
                    jalmenexType = JalmenexType.I;
                    break;
                // Case sections of a switch statement share one scope, so dateTimeFormat and
                // template declared here are reassigned in the time case below.
                case ClkFrmConverter converter:
                    var dateTimeFormat = converter.Format;
                    var template = converter.ClockTemplate;
                    var isHumanReadable = converter.IsHumanReadableDate;
                    ans = new JalmenexDateTimeParameterConverterData(dateTimeFormat, dataLength)
                    {
                        IsHumanReadableDate = isHumanReadable,
                        ClockTemplate = template
                    };
                    jalmenexType = JalmenexType.CLK_frm_DateTime;
                    break;
                // Time data takes format and clock template but has no human-readable flag. The
                // format set in the initializer equals the constructor argument.
                case TimeConverter converter:
                    dateTimeFormat = converter.Format;
                    template = converter.ClockTemplate;
                    ans = new JalmenexTimeParameterConverterData(dateTimeFormat, dataLength)
                    {
                        FormatStorageType = dateTimeFormat,
                        ClockTemplate = template,
                    };
                    jalmenexType = JalmenexType.CLK_frm_Time;
                    break;
                // Matches the default explicitly, giving the same ASCII result as an unlisted
                // converter.
                case StringConverter x:
                    ans = new JalmenexParameterConverterData(dataLength);
                    jalmenexType = JalmenexType.ASCII;
                    break;
            }

            return ans;
        }
    }
}
