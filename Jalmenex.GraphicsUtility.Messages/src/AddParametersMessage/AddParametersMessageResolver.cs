/*
 * Turns a parameters-type communication model into a JSON string. The device part comes from the
 * first device resolver that matches, and its connection from the first connection resolver that
 * matches. Each parameter is converted by the first parameter resolver that matches, and the
 * assembled AddParametersMessage is serialized with Json.NET. Each resolver list is fixed per
 * instance and searched in list order, so an earlier entry wins when several match. A device,
 * connection or parameter with no matching resolver throws a specific exception instead of
 * producing a partial message.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage
{
    using System.Collections.Generic;
    using System.Linq;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.DeviceConnection;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.AutodetectProtocol;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.HartProtocol;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.ModbusProtocol;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol;
    using Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Services;
    using Jalmenex.GraphicsUtility.Messages.Exceptions;
    using Jalmenex.GraphicsUtility.Messages.Models;
    using Jalmenex.GraphicsUtility.Messages.Services;
    using Configurer.CommonObjects.ConfigurationClasses;
    using Configurer.CommonObjects.ProjectClasses;
    using Newtonsoft.Json;

    public class AddParametersMessageResolver : IConfigurerMessageResolver
    {
        /// <summary>
        /// Searched with FirstOrDefault in the order written, so if two resolvers both accept a
        /// device, the earlier one in this list is used.
        /// </summary>
        private readonly IEnumerable<IDeviceMessageResolver> deviceResolvers = new List<IDeviceMessageResolver>()
        {
            new HartDeviceMessageResolver(),
            new ModbusDeviceMessageResolver(),
            new JalmenexDeviceMessageResolver(),
            new AutodetectDeviceMessageResolver(),
        };

        private readonly IEnumerable<IDeviceConnectionResolver> deviceConnectionResolvers = new
            List<IDeviceConnectionResolver>()
            {
                new TcpConnectionResolver(),
                new SerialPortConnectionResolver(),
            };

        private readonly IEnumerable<IParameterMessageResolver> paramResolvers = new List<IParameterMessageResolver>()
        {
            new HartParameterMessageResolver(),
            new ModbusParameterMessageResolver(),
            new JalmenexParameterMessageResolver(),
            new AutodetectParameterMessageResolver(),
        };

        public string GetMessage(GraphicsCommunicationModelBase data)
        {
            // The type check is separate from IsDataSatisfied, which tests only the message type.
            // A Parameters-typed model of another class passes that test and then ends here.
            if (data is not AddParametersModel addParametersModel)
            {
                // Returns an empty string rather than throwing when the model is the wrong class.
                return string.Empty;
            }

            var deviceMessage = GetDeviceMessage(addParametersModel.Device);
            var paramMessages = new List<ParameterMessage>();
            // Parameters keep their input order in the message. One unmatched parameter throws out
            // of this loop, so no JSON is produced for the whole batch.
            foreach (var param in addParametersModel.Parameters)
            {
                var paramMessage = GetParameterMessage(param);
                paramMessages.Add(paramMessage);
            }

            var msg = new AddParametersMessage(deviceMessage, paramMessages);
            var json = JsonConvert.SerializeObject(msg);
            return json;
        }

        public bool IsDataSatisfied(GraphicsCommunicationModelBase data)
        {
            return data.ConfigurerMessageType == ConfigurerMessageType.Parameters;
        }

        private DeviceMessage GetDeviceMessage(Device device)
        {
            // The device part is built first and its connection is assigned onto it afterwards.
            // Resolvers therefore never need to fill DeviceConnection themselves.
            var ans = (this.deviceResolvers.FirstOrDefault(r => r.IsForDevice(device))
                       ?? throw new DeviceResolverNotFoundException(device)).GetDevice(device);

            var connection = this.GetDeviceConnection(device);
            ans.DeviceConnection = connection;

            return ans;
        }

        private Connection GetDeviceConnection(Device device)
        {
            return (this.deviceConnectionResolvers.FirstOrDefault(r => r.IsDeviceSatisfied(device))
                    ?? throw new DeviceConnectionNotRecognizedException(device)).GetConnection(device);
        }

        private ParameterMessage GetParameterMessage(Parameter parameter)
        {
            return (this.paramResolvers.FirstOrDefault(r => r.IsParameterSatisfied(parameter))
                    ?? throw new ParameterResolverNotFoundException(parameter)).GetParameterMessage(parameter);
        }
    }
}
