/*
 * HART parameter message: the base parameter data plus the HART parameter to read and the read
 * command, both filled in by HartParameterMessageResolver.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.CommonConfiguration.Communications;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.HartProtocol
{
    public class HartParameterMessage : ParameterMessage
    {
        public HartParameterMessage(Guid id, string name, string fullName, ElementType elementType,
            object defaultValue) : base(id, name, fullName, elementType, defaultValue)
        {
        }

        public HartParameter ReadParameter { get; set; }
        /// <summary>
        /// Holds whatever TryParse left in the resolver's variable, since the resolver does not
        /// check whether the function name parsed.
        /// </summary>
        public HartReadCommand HartReadCommand { get; set; }
    }
}
