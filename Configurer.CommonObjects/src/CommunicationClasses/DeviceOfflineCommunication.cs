using System.Collections.Generic;
using System.Threading.Tasks;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ProjectClasses;

namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// Link of a device that is not connected: it offers its services, and every read or write
    /// fails with <see cref="DeviceOfflineException"/>.
    /// </summary>
    public class DeviceOfflineCommunication : IDeviceCommunication
    {
        private readonly IReadOnlyDictionary<string, IDeviceService> _services;

        /// <param name="services">Services by type name.</param>
        /// <param name="image">Picture of the device in the configurator's views (not used here).</param>
        /// <param name="smallImage">Small picture of the device (not used here).</param>
        /// <param name="address">Address the device was last seen at.</param>
        /// <param name="version">Firmware version of the device.</param>
        public DeviceOfflineCommunication(IReadOnlyDictionary<string, IDeviceService> services, object image, object smallImage, string address, string version)
        {
            _services = services;
            Address = address;
            Version = version;
        }

        public Device CurrentDevice { get; set; }

        public string Address { get; }

        public string ProtocolName => string.Empty;

        public string Version { get; }

        public ICommunicationSettings GetCommunicationSettings() => null;

        public T GetService<T>() where T : class
            => _services.TryGetValue(typeof(T).Name, out var service) ? service as T : null;

        public Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters) => throw new DeviceOfflineException(Address);

        public Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters) => throw new DeviceOfflineException(Address);

        public Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters) => throw new DeviceOfflineException(Address);

        public Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new DeviceOfflineException(Address);

        public Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new DeviceOfflineException(Address);

        public Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new DeviceOfflineException(Address);
    }
}
