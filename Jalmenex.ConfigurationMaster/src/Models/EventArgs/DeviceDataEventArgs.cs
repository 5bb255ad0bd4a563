/*
 * Event data for device status that wraps its values in a DeviceDataModel.
 */
using System;
using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Extensions;
/// <summary>
/// Событие данных о приборе
/// </summary>

namespace Jalmenex.ConfigurationMaster.Models.EventArgs
{
    /// <summary>
    /// Date comes from the base class and is set to the local time when the instance is created.
    /// </summary>
    internal class DeviceDataEventArgs : ConfigurationMasterEventArgsBase
    {
        /// <summary>
        /// Модель статуса прибора
        /// </summary>
        internal DeviceDataModel DeviceStatusModel { get; }
        /// <summary>
        /// Each instance gets a new GUID as its message id, so two events with equal data still
        /// differ by id.
        /// </summary>
        internal DeviceDataEventArgs(Guid deviceId, string deviceName,
        DeviceStatus deviceStatus, DateTime statusCheckDate, string errorMessage, List<Parameter> periodicalParameters)
        {
            DeviceStatusModel = new DeviceDataModel(MessageExtensions.GetNextMessageId(), deviceId,
            deviceName, deviceStatus, statusCheckDate, errorMessage, periodicalParameters);
        }
    }
}
