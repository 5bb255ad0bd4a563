/*
 * Builds the UpdateDeviceConnection JSON for one device in two lookups. A device resolver first
 * produces the device message, and a connection resolver then produces the connection stored on
 * it. Each lookup takes the first resolver that accepts the device and throws a dedicated
 * exception when none does. These exceptions propagate out of GetMessage to the messaging service
 * and SendMessage.
 */
using System.Collections.Generic;
using System.Linq;
using Configurer.CommonObjects.ProjectClasses;
using Newtonsoft.Json;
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

namespace Jalmenex.GraphicsUtility.Messages.UpdateDeviceMessages.UpdateConnection
{
    public class UpdateDeviceConnectionMessageResolver : IConfigurerMessageResolver
    {
        public string GetMessage(GraphicsCommunicationModelBase data)
        {
            // Unlike the close, delete, position and name-update resolvers, a mismatched model
            // here yields an empty string instead of a type-only JSON message.
            if (data is not UpdateDeviceConnectionModel updateDeviceConnectionModel)
            {
                return string.Empty;
            }

            UpdateDeviceConnectionMessage updateDeviceConnectionMessage = new UpdateDeviceConnectionMessage(GetDeviceMessage(updateDeviceConnectionModel.Device));
            return JsonConvert.SerializeObject(updateDeviceConnectionMessage);
        }

        private DeviceMessage GetDeviceMessage(Device device)
        {
            IDeviceMessageResolver deviceResolver = deviceResolvers.FirstOrDefault(r => r.IsForDevice(device)) ?? throw new DeviceResolverNotFoundException(device);

            DeviceMessage deviceMessage = deviceResolver.GetDevice(device);
            Connection deviceConnection = GetDeviceConnection(device);
            // The connection resolver's result is assigned last, so it overrides whatever
            // DeviceConnection the device resolver left.
            deviceMessage.DeviceConnection = deviceConnection;

            return deviceMessage;
        }

        private Connection GetDeviceConnection(Device device)
        {
            IDeviceConnectionResolver connectionResolver = deviceConnectionResolvers.FirstOrDefault(r => r.IsDeviceSatisfied(device)) ?? throw new DeviceConnectionNotRecognizedException(device);
            return connectionResolver.GetConnection(device);
        }


        public bool IsDataSatisfied(GraphicsCommunicationModelBase data) => data.ConfigurerMessageType == ConfigurerMessageType.UpdateDeviceConnection;

        /// <summary>
        /// Field initializers run at construction, before any method call, so declaring these lists
        /// after the methods is harmless. TcpConnectionResolver is tried before
        /// SerialPortConnectionResolver.
        /// </summary>
        private readonly IEnumerable<IDeviceConnectionResolver> deviceConnectionResolvers = new List<IDeviceConnectionResolver>
        {
            new TcpConnectionResolver(),
            new SerialPortConnectionResolver()
        };

        /// <summary>
        /// These are tried in list order, and AutodetectDeviceMessageResolver comes last, after the
        /// other three.
        /// </summary>
        private readonly IEnumerable<IDeviceMessageResolver> deviceResolvers = new List<IDeviceMessageResolver>
        {
            new HartDeviceMessageResolver(),
            new ModbusDeviceMessageResolver(),
            new JalmenexDeviceMessageResolver(),
            new AutodetectDeviceMessageResolver()
        };
    }
}
