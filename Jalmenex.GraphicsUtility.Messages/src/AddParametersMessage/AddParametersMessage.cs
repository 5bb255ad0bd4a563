/*
 * Carries a device description and its parameter descriptions as one Parameters-typed message for
 * JSON serialization. Unlike most messages here, both properties have public setters, so they can
 * be replaced after construction.
 */
using System.Collections.Generic;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage
{
    public class AddParametersMessage : ConfigurerMessageBase
    {
        public DeviceMessage DeviceMessage { get; set; }

        public List<ParameterMessage> ParameterMessages { get; set; }

        public AddParametersMessage(DeviceMessage deviceMessage, List<ParameterMessage> parameterMessages) : base(ConfigurerMessageType.Parameters)
        {
            DeviceMessage = deviceMessage;
            ParameterMessages = parameterMessages;
        }
    }
}
