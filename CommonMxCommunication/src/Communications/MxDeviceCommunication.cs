using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Communications
{
    /// <summary>
    /// A link to an Mx device over Modbus. The link of each transport reads and writes the device
    /// and sets the device number (factory number) when it connects.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class MxDeviceCommunication : IDeviceCommunication
    {
        /// <summary>
        /// The services of the link, by the name of their type.
        /// </summary>
        protected Dictionary<string, IDeviceService> _availableServices = new Dictionary<string, IDeviceService>();

        /// <summary>
        /// The address is kept as "address:port" when a port is given.
        /// </summary>
        protected MxDeviceCommunication(byte modbusAddress, string address, string port = "", string version = "")
        {
            ModbusAddress = modbusAddress;
            Address = string.IsNullOrEmpty(port) ? address : $"{address}:{port}";
            Version = version;
        }

        /// <summary>
        ///     Modbus-адрес устройства
        /// </summary>
        [DataMember]
        public byte ModbusAddress { get; private set; }

        [DataMember]
        public string Address { get; private set; }

        public string ProtocolName => Resources.MxProtocol;

        /// <summary>
        /// Firmware version of the device at connection.
        /// </summary>
        [DataMember]
        public string Version { get; protected set; }

        /// <summary>
        /// Factory number of the device at connection.
        /// </summary>
        [DataMember]
        public string DeviceNumber { get; protected set; }

        [DataMember]
        public Device CurrentDevice { get; set; }

        public T GetService<T>() where T : class =>
            _availableServices.TryGetValue(typeof(T).Name, out var service) ? service as T : null;

        public abstract ICommunicationSettings GetCommunicationSettings();

        public abstract Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters);

        public abstract Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters);

        public abstract Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters);

        public abstract Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes);

        public abstract Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes);

        public abstract Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes);
    }
}
