/*
 * Contract for reaching the device chosen through SetDevice: reading and writing lists of
 * parameters asynchronously, and looking up the device, its id, its name and its parameters.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    internal interface IDeviceAccessor
    {
        Task<ReadWriteResult> WriteAsync(List<Parameter> parameters);
        Task<ReadWriteResult> ReadAsync(List<Parameter> parameters);
        void SetDevice(Device d);
        Guid GetDeviceId();
        string GetDeviceName();
        List<Parameter> GetParameters();
        /// <summary>
        /// May return null when no parameter has the given id.
        /// </summary>
        Parameter? GetParameter(Guid id);
        Device GetDevice();
    }
}
