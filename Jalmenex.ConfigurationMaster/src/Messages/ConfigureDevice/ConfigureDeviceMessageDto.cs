using System;
using System.Collections.Generic;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
/// <summary>
/// Модель входящего сообщения с данными о параметрах прибора
/// </summary>

namespace Jalmenex.ConfigurationMaster.Messages.ConfigureDevice
{
    /// <summary>
    /// Message with a device's identity, location, configuration file and full parameter list.
    /// </summary>
    internal class ConfigureDeviceMessageDto : MessageBaseDto
    {
        /// <summary>
        /// Id прибора
        /// </summary>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// Имя прибора
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Пользовательское имя прибора
        /// </summary>
        public string? UserDeviceName { get; set; }

        /// <summary>
        /// Serial number прибора 
        /// </summary>
        public string DeviceNumber { get; set; }

        /// <summary>
        /// Адрес устройства
        /// </summary>
        public string DeviceAddress { get; set; }

        /// <summary>
        /// Путь к конфигурационному файлу устройства
        /// </summary>
        public string ConfigurationFilePath { get; set; }

        /// <summary>
        /// Список параметров
        /// </summary>
        public List<ParameterMessageDto> Parameters { get; set; }

        
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="deviceId">Id прибора</param>
        /// <param name="deviceName">Имя прибора</param>
        /// <param name="userDeviceName">Пользовательское имя прибора</param>
        /// <param name="deviceNumber">Serial number прибора </param>
        /// <param name="deviceAddress">Адрес устройства</param>
        /// <param name="configurationFilePath">Путь к конфигурационному файлу устройства</param>
        /// <param name="parameters">Список параметров</param>
        /// <param name="messageId">Id сообщения</param>
        internal ConfigureDeviceMessageDto(Guid deviceId, string deviceName, string? userDeviceName, string deviceNumber, string deviceAddress, string configurationFilePath, List<ParameterMessageDto> parameters, Guid messageId) : base(messageId, MessageTypeDto.ConfigureDevice)
        {
            DeviceId = deviceId;
            DeviceName = deviceName;
            // UserDeviceName may be null while DeviceName is the regular name; both are sent.
            UserDeviceName = userDeviceName;
            DeviceNumber = deviceNumber;
            DeviceAddress = deviceAddress;
            ConfigurationFilePath = configurationFilePath;
            // The list is stored by reference; serializing iterates it and fails if it is null.
            Parameters = parameters;
        }
    }
}
