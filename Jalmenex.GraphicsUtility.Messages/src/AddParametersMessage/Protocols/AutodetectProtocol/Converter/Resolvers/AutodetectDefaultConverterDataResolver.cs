/*
 * Matches parameters of the plain numeric, date, time, stream and IP address element types. It
 * produces base converter data holding the converter's value type and, for signed, unsigned and
 * float converters, its data length. It sits last in the autodetect list, so it only sees
 * parameters that the more specific resolvers declined.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using CommonMxCommunication.Interfaces;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Models;
using System;
using System.Collections.Generic;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol.Converter.Resolvers
{
    /// <summary>
    /// Resolver of converter data for default converter.
    /// </summary>
    public class AutodetectDefaultConverterDataResolver : IAutodetectConverterDataResolver
    {
        /// <summary>
        /// Consulted only when a parameter has no converter; in that case the element type alone
        /// decides.
        /// </summary>
        private readonly List<ElementType> _types = new()
        {
            ElementType.Float,
            ElementType.Unsigned,
            ElementType.Signed,
            ElementType.Date,
            ElementType.DateTime,
            ElementType.Time,
            ElementType.Stream,
            ElementType.IpAddress
        };

        /// <inheritdoc/>
        public bool IsForParameter(Parameter parameter)
        {
            if (parameter.CommunicationParameters is not ParameterCommunication communication)
            {
                return false;
            }

            IModbusValueConverter converter = communication.Converter;

            // Maps each element type to the one converter class it expects.
            var typesDict = new Dictionary<ElementType, Type>
            {
                { ElementType.Float, typeof(FloatModbusConveter) },
                { ElementType.Unsigned, typeof(UnsignedModbusConverter) },
                { ElementType.Signed, typeof(SignedModbusConverter) },
                { ElementType.Date, typeof(DateConveter) },
                { ElementType.DateTime, typeof(DateTimeConveter) },
                { ElementType.Time, typeof(TimeConverter) },
                { ElementType.Stream, typeof(StreamConveter) },
                { ElementType.IpAddress, typeof(IpAddressConverter) }
            };

            if (converter is not null)
            {
                // The type comparison is exact, so a class derived from the expected converter
                // does not match. For example, a Float parameter with a FloatModbusConveter
                // matches, while a Float parameter with an UnsignedModbusConverter does not.
                return typesDict.TryGetValue(parameter.ParameterType, out Type converterType)
                    && converter.GetType() == converterType;
            }

            // With no converter, a parameter such as a Float still matches, and GetConverterData
            // then yields an empty value type and a zero length.
            return _types.Contains(parameter.ParameterType);
        }

        /// <inheritdoc/>
        public AutodetectConverterDataBase GetConverterData(Parameter parameter)
        {
            var converter = (parameter.CommunicationParameters as ParameterCommunication)?.Converter;
            var valType = converter?.ValueType ?? string.Empty;

            // Date, time, stream and IP address converters, and a missing converter, all get a
            // data length of 0.
            var dataLength = converter switch
            {
                SignedModbusConverter signedConv => signedConv?.DataLength,
                UnsignedModbusConverter unsignedConv => unsignedConv?.DataLength,
                FloatModbusConveter floatConv => floatConv?.DataLength,
                _ => 0,
            };

            return new AutodetectConverterDataBase(valType, dataLength.Value);
        }
    }
}
