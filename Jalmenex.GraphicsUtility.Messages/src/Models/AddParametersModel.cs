/*
 * Input model that asks for parameters to be added for one device. It pairs the device with its
 * parameter list and is always flagged Parameters.
 */
using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;

namespace Jalmenex.GraphicsUtility.Messages.Models
{
    public class AddParametersModel : GraphicsCommunicationModelBase
    {
        public Device Device { get; }
        public List<Parameter> Parameters { get; }

        public AddParametersModel(Device device, List<Parameter> parameters) : base(ConfigurerMessageType.Parameters)
        {
            Device = device;
            Parameters = parameters;
        }
    }
}
