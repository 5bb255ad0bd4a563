namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol
{
    using System;
    using Configurer.CommonObjects.ConfigurationClasses;
    using Configurer.CommonObjects.ValueTypes;
    using CommonFileConfigurationCommunication.Communications;
    using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol.Converter;

    /// <summary>
    /// Parameter part of the message for the Jalmenex protocol: channel, optional index, hash, data
    /// length and the converter data needed to decode values.
    /// </summary>
    public class JalmenexParameterMessage : ParameterMessage
    {
        public JalmenexParameterMessage(Guid id, string name, string fullName, ElementType elementType, object defaultValue)
            : base(id, name, fullName, elementType, defaultValue)
        {
        }

        public string Hash { get; set; }

        public int ChanelIndex { get; set; }

        /// <summary>
        /// Null when the parameter has no index; serialized as a JSON null.
        /// </summary>
        public ushort? Index { get; set; }

        public JalmenexParameterConverterData JalmenexConverterData { get; set; }

        public JalmenexType JalmenexType { get; set; }

        public int DataLength { get; set; }
    }
}
