/*
 * Serves as the base for a Modbus connection to one device. It stores the slave address, the
 * connection address and the identity strings read at connect time, and gives subclasses shared
 * routines for checking the link and for reading or writing parameters. Subclasses supply the
 * master through GetModbusMaster and must free it with ReleaseModbusMaster; CheckIsOnline(master)
 * releases it in a finally block, so a caller that passes in a master hands that release over. The
 * parameter routines cast each parameter's CommunicationParameters to ParameterCommunication and
 * delegate the register work to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
using CalibrationUtilityTool.CommonTools;
using CalibrationUtilityTool.Config.Logging;
using CalibrationUtilityTool.Localization.Properties;
using CommonMxCommunication.Interfaces;
using Modbus;
using Modbus.Device;
using Modbus.IO;
using Adjustment.CommonMxCommunication.Communications;
using Adjustment.CommonMxCommunication.Helpers;
using Adjustment.CommonMxCommunication;
using JalmenexIOException = System.IO.IOException;

namespace CommonMxCommunication.Communications
{
    [DataContract(IsReference = true)]
    public abstract class MxDeviceCommunication : IDeviceCommunication
    {
        /// <summary>
        ///     Modbus-адрес устройства
        /// </summary>
        [DataMember]
        public byte ModbusAddress { get; private set; }

        /// <summary>
        ///     Наименование протокола
        /// </summary>
        public string ProtocolName
        {
            get
            {
                return Resources.MxProtocol;
            }
        }

        /// <summary>
        ///     Адрес подключения к устройству
        /// </summary>
        [DataMember]
        public string Address { get; private set; }

        /// <summary>
        ///     Версия прошивки устройства на момент подключения
        /// </summary>
        [DataMember]
        public string Ver { get; internal set; }

        /// <summary>
        ///     Тип устройства на момент подключения
        /// </summary>
        [DataMember]
        public string Dev { get; internal set; }

        /// <summary>
        ///     Алгоритм устройства на момент подключения
        /// </summary>
        [DataMember]
        public string Alg { get; internal set; }

        /// <summary>
        ///     ID устройства на момент подключения
        /// </summary>
        [DataMember]
        public string Id { get; internal set; }

        /// <summary>
        /// Версия протокола
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ProtocolVersion { get; internal set; }

        /// <summary>
        ///     Модель подключенного устройства
        /// </summary>
        [DataMember]
        public Device CurrentDevice { get; set; }
        

        /// <summary>
        ///     Проверяет, онлайн ли устройство
        /// </summary>
        /// <returns></returns>
        public async Task<bool> CheckIsOnline()
        {
            // Any failure, including failing to get a master, is reported as offline rather than
            // thrown.
            try
            {
                var master = await GetModbusMaster();
                return await CheckIsOnline(master);
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected async Task<bool> CheckIsOnline(ModbusMaster master)
        {
            try
            {
                try
                {
                    // Three string reads at fixed registers are compared with the stored identity;
                    // a full match counts as online without reading the configuration again.
                    var deviceFactoryNumber = await DeviceModbusConnection.GetStringFromRegister(master, ModbusAddress, 0xF084, 16);
                    var deviceFirmwareNumber = await DeviceModbusConnection.GetStringFromRegister(master, ModbusAddress, 0xF010, 16);
                    var deviceType = await DeviceModbusConnection.GetStringFromRegister(master, ModbusAddress, 0xF000, 16);

                    if (deviceFactoryNumber == Id && deviceType == Dev && deviceFirmwareNumber == Ver)
                    {
                        return true;
                    }

                    // On a mismatch the full configuration is read again and compared with
                    // CurrentDevice, so a device whose strings changed still counts as online if
                    // its model is equal.
                    var deviceConnection = new DeviceModbusConnection(master, ModbusAddress, null);
                    var device = await deviceConnection.ReadConfigurationAsync(CopyBaseCommunication(), Password, CancellationToken.None);

                    var result = CurrentDevice.Equals(device);
                    if (result)
                    {
                        // Only Id is refreshed on success; Dev and Ver keep their old values, so a
                        // later check with a changed type or firmware string takes this slow path
                        // again.
                        Id = deviceFactoryNumber;
                    }

                    return result;
                }
                finally
                {
                    // Runs on every path, including the early return, so this method releases the
                    // master once per call.
                    ReleaseModbusMaster();
                }
            }
            catch (Exception)
            {
                // Any exception, including one thrown by the release itself, yields false.
                return false;
            }
        }

        /// <summary>
        /// Пароль записи
        /// </summary>
        internal string Password
        {
            get
            {
                return "";
            }
        }

        protected async Task<ReadWriteResult> WriteModbusParameters(ModbusMaster master, byte slaveAddress,
            IEnumerable<Parameter> parameters)
        {
            Type type = typeof(MxDeviceCommunication);
            var successful = new List<Parameter>();
            var failed = new List<Parameter>();
            string message = string.Empty;
            var parametersList = parameters.ToList();
            // Parameters are written one at a time in the given order, and the kind of exception a
            // write throws decides how the rest are handled.
            foreach (var parameter in parametersList)
            {
                var mxParameterCom = (ParameterCommunication)parameter.CommunicationParameters;
                try
                {
                    await mxParameterCom.WriteRegistry(master, slaveAddress, parameter.Value);
                    successful.Add(parameter);
                }
                catch (InvalidOperationException e)
                {
                    JalmenexLogging.LogErrorException(type, nameof(WriteModbusParameters), parameter.Name, e, mxParameterCom.ToString());
                    // A lost connection marks this parameter and every one not yet written as
                    // failed, then stops; if the third of five fails, three parameters fail and
                    // two succeed.
                    failed = failed.Concat(parametersList.Except(successful).Except(failed)).ToList();
                    message = Resources.ConfigurationProtocol_WriteParamsDisconnectError;
                    break;
                }
                catch (JalmenexIOException e)
                {
                    JalmenexLogging.LogErrorException(type, nameof(WriteModbusParameters), parameter.Name, e, mxParameterCom.ToString());
                    failed = failed.Concat(parametersList.Except(successful).Except(failed)).ToList();
                    message = Resources.ConfigurationProtocol_WriteParamsDisconnectError;
                    break;
                }
                catch (TimeoutException)
                {
                    // A timeout fails only this parameter, and the loop moves on to the next one;
                    // the timeout message replaces any earlier message.
                    failed.Add(parameter);
                    message = Resources.ConfigurationProtocol_WriteParamsTimeoutError;
                }
                catch (Exception)
                {
                    failed.Add(parameter);
                    // An unknown error sets a message only if none exists yet, so an earlier
                    // timeout message is kept.
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        message = Resources.ConfigurationProtocol_WriteUnknownError;
                    }
                }
            }
            // With no failures the result carries only the successful list and an empty message
            // string.
            if (!failed.Any())
            {
                return new ReadWriteResult(successful, "");
            }
                            
            // The status is PartiallySuccess when at least one write went through, and Failed
            // otherwise.
            return successful.Any()
                ? new ReadWriteResult(successful, failed, ReadWriteStatus.PartiallySuccess, message)
                : new ReadWriteResult(successful, failed, ReadWriteStatus.Failed, message);
        }

        protected async Task<Dictionary<Parameter, object>> ReadModbusParametersValues(ModbusMaster master, byte slaveAddress,
            IEnumerable<Parameter> parameters)
        {
            Type type = typeof(MxDeviceCommunication);
            var result = new Dictionary<Parameter, object>();
            foreach (var parameter in parameters)
            {
                var mxParameterCom = (ParameterCommunication)parameter.CommunicationParameters;
                try
                {
                    // The old value is passed in so the converter can merge the new bytes with it;
                    // a parameter without a register returns the old value unchanged.
                    var o = await mxParameterCom.ReadRegistry(master, slaveAddress, parameter.Value);
                    // A null result leaves the parameter out of the dictionary, as does any
                    // exception, which is only logged; callers must treat missing keys as unread.
                    if (o != null)
                    {
                        result[parameter] = o;
                    }
                }
                catch (Exception e)
                {
                    JalmenexLogging.LogErrorException(type, nameof(ReadModbusParametersValues), parameter.Name, e, mxParameterCom.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Словарь доступных сервисов
        /// </summary>
        public Dictionary<string, IDeviceService> AvailableServices
        {
            // Falls back to a fresh empty dictionary when the field is null; anything added to
            // that fallback is discarded.
            get { return _availableServices ?? new Dictionary<string, IDeviceService>(); }
        }

        [DataMember]
        protected Dictionary<string, IDeviceService> _availableServices;

        /// <summary>
        /// Получить сервис по типу
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetService<T>() where T : class
        {
            IDeviceService service;
            // Services are keyed by the simple type name of T, so a missing key or an entry of
            // another type gives null.
            AvailableServices.TryGetValue(typeof(T).Name, out service);
            return service as T;
        }
        public abstract Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters);
        public abstract Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters);
        public abstract Task<Device> RereadDevice(string password, CancellationToken cancellationToken);
        public abstract Task<ModbusMaster> GetModbusMaster();
        public abstract void ReleaseModbusMaster();
        protected abstract MxDeviceCommunication CopyBaseCommunication();
        
        protected MxDeviceCommunication(byte modbusAddress, string address, string port = "")
        {
            ModbusAddress = modbusAddress;
            // The port is appended after a colon only when one is given, so host with port "502"
            // becomes "host:502".
            Address = port == string.Empty ? address : address + ":" + port;
            _availableServices = new Dictionary<string, IDeviceService>();
        }
        
        
    }
}
