/*
 * Holds the current device for other services and covers the case where none is set. Queries then
 * fall back to empty values or a placeholder device, and reads or writes return a result with an
 * empty parameter list and the message Device is null instead of calling into a device.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.ConfigurationMaster.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Services
{
    internal class DeviceAccessor : IDeviceAccessor
    {
        private Device _device;
        /// <summary>
        /// Never returns null; without a device set, a new placeholder is built on every call, so
        /// callers do not get the same instance.
        /// </summary>
        public Device GetDevice() => _device ?? GetEmptyDevice();

        public void SetDevice(Device d) => _device = d; 
        public Parameter GetParameter(Guid id) => _device?.AllDeviceParameters.FirstOrDefault(x => x.Id.Equals(id));

        public async Task<ReadWriteResult> WriteAsync(List<Parameter> parameters)
        {
            return _device == null 
                ? new ReadWriteResult(new List<Parameter>(), "Device is null") 
                : await _device.WriteParameters(parameters);
        }

        public async Task<ReadWriteResult> ReadAsync(List<Parameter> parameters)
        {
            return _device == null
                ? new ReadWriteResult(new List<Parameter>(), "Device is null")
                : await _device.ReadParameters(parameters);
        }
        public Guid GetDeviceId() => _device?.Id ?? Guid.Empty;

        public string GetDeviceName() => _device?.DeviceName ?? string.Empty;

        public List<Parameter> GetParameters() => _device?.AllDeviceParameters.ToList() ?? new List<Parameter>();

        /// <summary>
        /// The placeholder has an offline communication with no services, an empty parameter
        /// catalogue and an empty name.
        /// </summary>
        private Device GetEmptyDevice()
        {
            var deviceOfflineService =
                new DeviceOfflineCommunication(new Dictionary<string, IDeviceService>(), new Bitmap(1, 1), new Bitmap(1, 1), "", "");
            var parameterCatalogue = ParameterCatalogue.Empty;
            return new Device(parameterCatalogue, deviceOfflineService, string.Empty);
        }
    }
}
