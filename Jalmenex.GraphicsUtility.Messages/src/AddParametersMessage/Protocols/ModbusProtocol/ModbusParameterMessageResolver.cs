/*
 * Maps a Parameter with ModbusParameterCommunication to a ModbusParameterMessage.
 * GetParameterMessage copies the address, data length and byte and word order from the
 * communication settings, picks the read command from the communication's concrete type and turns
 * the value into a default-value string. It then attaches converter data from the first resolver
 * that claims the parameter's type. IsParameterSatisfied tests the same communication type, so
 * callers can filter first and avoid the exception.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.CommonConfiguration.Communications;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Models;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol.Converter.Resolvers;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services;
using Jalmenex.GraphicsUtility.Messages.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationElementType = Configurer.CommonObjects.ConfigurationClasses.ElementType;
using ModbusParameterCommunication = Jalmenex.Common.ModbusConfigurations.Communications.ModbusParameterCommunication;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol
{
    public class ModbusParameterMessageResolver : IParameterMessageResolver
    {
        /// <summary>
        /// Searched in list order by GetConverterDataResolver. The four type sets are disjoint, so
        /// order only matters for a resolver whose types overlap another's; the earlier one wins.
        /// </summary>
        private readonly IEnumerable<IModbusConverterDataResolver> _converterDataResolvers =
            new List<IModbusConverterDataResolver>
            {
                new ModbusEnumConverterDataResolver(),
                new ModbusFixPointConverterDataResolver(),
                new ModbusStringConverterDataResolver(),
                new ModbusDefaultConverterDataResolver(),
            };

        public bool IsParameterSatisfied(Parameter parameter)
        {
            return parameter.CommunicationParameters is ModbusParameterCommunication;
        }

        public ParameterMessage GetParameterMessage(Parameter parameter)
        {
            // The cast gives null for any other communication type, which leads to the exception
            // below.
            var paramCommunication = parameter.CommunicationParameters as ModbusParameterCommunication;

            if (paramCommunication == null)
            {
                throw new ParameterCommunicationNotFoundException("Communication is null for " + parameter.Name);
            }

            // Computed first because the message constructor takes the default value.
            var defaultValue = GetParameterDefaultValue(parameter);

            var result = new ModbusParameterMessage(parameter.Id, parameter.Name, parameter.FullName,
                parameter.ParameterType, defaultValue)
            {
                ModbusAddress = paramCommunication.ModbusAddress,
                ModbusReadCommand = GetModbusReadCommand(paramCommunication),
                DataLength = paramCommunication.DataLength,
                IsLittleEndian = paramCommunication.IsLittleEndian,
                IsLittleEndianWords = paramCommunication.IsLittleEndianWords,
            };

            // Converter data is attached after construction. A resolver is always found here,
            // because of the default fallback in GetConverterDataResolver.
            var converterDataResolver = GetConverterDataResolver(parameter);

            var converterData = converterDataResolver.GetConverterData(parameter);
            result.ModbusConverterData = converterData;
            return result;
        }

        /// <summary>
        /// Produces the default value as text. For an Enum with selected value 2 and three possible
        /// values, the third possible-value entry's ToString is returned. With selected value 3 the
        /// index is out of range, so the EnumValue itself is stringified.
        /// </summary>
        private string GetParameterDefaultValue(Parameter parameter)
        {
            var result = parameter.Value;

            if (parameter.ParameterType == ConfigurationElementType.Enum)
            {
                var enumVal = parameter.Value as Configurer.CommonObjects.ValueTypes.EnumValue;
                if (enumVal.SelectedValue.Value < enumVal.ElementPossibleValues.Count)
                {
                    result = enumVal.ElementPossibleValues[enumVal.SelectedValue.Value];
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Chooses the Modbus read function from the communication's concrete type. Coils, discrete
        /// inputs and holding registers get their own commands, and any other type, including the
        /// base ModbusParameterCommunication, reads input registers. The first matching case wins
        /// if these types derive from one another.
        /// </summary>
        private static ModbusReadCommand GetModbusReadCommand(ModbusParameterCommunication paramCommunication)
        {
            ModbusReadCommand result;

            switch (paramCommunication)
            {
                case Jalmenex.Common.ModbusConfigurations.Communications.ModbusCoilsCommunication _:
                    result = ModbusReadCommand.ReadCoils;
                    break;

                case Jalmenex.Common.ModbusConfigurations.Communications.ModbusDiscreteInputsCommunication _:
                    result = ModbusReadCommand.ReadDescreteInputs;
                    break;

                case Jalmenex.Common.ModbusConfigurations.Communications.ModbusHoldingRegistryCommunication _:
                    result = ModbusReadCommand.ReadHolingRegistry;
                    break;

                default:
                    result = ModbusReadCommand.ReadInputsRegistry;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the first resolver whose type set holds the parameter's type. A type found in no
        /// set gets a new default resolver, which still builds base converter data for it.
        /// </summary>
        private IModbusConverterDataResolver GetConverterDataResolver(Parameter parameter)
        {
            return _converterDataResolvers
                       .FirstOrDefault(r => r.IsForParameter(parameter))
                   ?? new ModbusDefaultConverterDataResolver();
        }
    }
}
