/*
 * Holds the current Device and passes parameter reads and writes to it, one at a time, through a
 * single-slot semaphore. The device is supplied from outside through SetDevice. Until then,
 * GetParameter returns null, GetDeviceId returns Guid.Empty, GetDeviceName returns an empty string
 * and GetParameters returns an empty list. In that state GetDevice returns a newly built
 * placeholder, and ReadAsync and WriteAsync return a result with an empty list and the message
 * "Device is null".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.GraphicsUtility.Messages;

namespace Jalmenex.ConfigurationMaster.Services
{
    internal class DeviceAccessor
        : IDeviceAccessor
    {
        private Device? _device;
        /// <summary>
        /// Initial and maximum count of 1 make this a mutex, and reads and writes share it, so a
        /// read waits for a running write and the other way round.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);

        internal DeviceAccessor()
        {
        }

        public Device? GetDevice()
        {
            if (_device == null)
            {
                // The placeholder is not stored, so each call while no device is set builds a new
                // instance, and a later SetDevice is unaffected.
                return GetEmptyDevice();
            }
            return _device;
        }

        public void SetDevice(Device d)
        {
            _device = d;
        }

        public Parameter? GetParameter(Guid id)
        {
            return _device?.AllDeviceParameters.FirstOrDefault(x => x.Id.Equals(id));
        }

        public async Task<ReadWriteResult> WriteAsync(List<Parameter> parameters)
        {
            // The null check runs before WaitAsync, so a call with no device returns at once
            // without waiting on the lock.
            if (_device == null)
            {
                return new ReadWriteResult(new List<Parameter>(), "Device is null");
            }
            await semaphoreSlim.WaitAsync();
            try
            {
                var writeParametersResult = await _device.WriteParameters(parameters);
                return writeParametersResult;
            }
            finally
            {
                // Releasing in finally keeps an exception from WriteParameters from leaving the
                // semaphore held, which would block every later read and write.
                semaphoreSlim.Release();
            }
        }

        public async Task<ReadWriteResult> ReadAsync(List<Parameter> parameters)
        {
            if (_device == null)
            {
                return new ReadWriteResult(new List<Parameter>(), "Device is null");
            }

            await semaphoreSlim.WaitAsync();
            try
            {
                var readParametersResult = await _device.ReadParameters(parameters);
                return readParametersResult;
            }
            finally
            {
                semaphoreSlim.Release();
            }
            
        }

        public Guid GetDeviceId()
        {
            return _device?.Id ?? Guid.Empty;
        }

        public string GetDeviceName()
        {
            return _device?.DeviceName ?? string.Empty;
        }

        public List<Parameter> GetParameters()
        {
            // ToList builds a new list, so callers can add or remove entries without changing the
            // device's own parameter collection.
            var parameters = _device?.AllDeviceParameters.ToList();
            parameters ??= new List<Parameter>();
            return parameters;
        }

        private Device GetEmptyDevice()
        {
            // Builds a placeholder with an empty catalogue, no services, no images and empty names.
            return new Device(ParameterCatalogue.Empty,
              new DeviceOfflineCommunication(new Dictionary<string, IDeviceService>(), null, null, "", ""),
              string.Empty);
        }
    }
}
