/*
 * Reads a device's identity strings and calibration configuration over Modbus, using one master
 * and one slave address held by the instance. ReadConfigurationAsync reads five register strings
 * in a fixed order and copies them onto the passed communication object. It then calls
 * ReadCalibrationAsync and wraps the results in a Device. ReadCalibrationAsync downloads the
 * calibration file with the password and checks it against the name read from the device. When the
 * file is missing or names another device, it falls back to a stored configuration found by that
 * name, then validates the tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Text;
using System.Threading.Tasks;
using Adjustment.CommonMxCommunication;
using Calibration.Configuration.CalibrationTree;
using Calibration.Configuration.Validators;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Exceptions;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
using CalibrationUtilityTool.CommonObject.Exceptions;
using CalibrationUtilityTool.CommonObject.Services;
using CalibrationUtilityTool.Config.Logging;
using CalibrationUtilityTool.Localization.Properties;
using Modbus;
using Modbus.Device;

using CommonMxCommunication.Factories;

namespace CommonMxCommunication
{
    /// <summary>
    /// Every read made by an instance goes through the master and slave address fixed at
    /// construction.
    /// </summary>
    public class DeviceModbusConnection
    {
        /// <summary>
        /// The addition argument is kept in the protected Addition field and is not read by the
        /// code here.
        /// </summary>
        public DeviceModbusConnection(ModbusMaster master, byte slaveAddress, object addition = null)
        {
            Addition = addition;
            _master = master;
            _slaveAddress = slaveAddress;
            _languageRecognizeService = new DeviceLanguageRecognizeService();

        }
        #region Fields

        protected object Addition;
        private readonly ModbusMaster _master;
        private readonly byte _slaveAddress;
        private readonly DeviceLanguageRecognizeService _languageRecognizeService;
        public const int ModbusReadTimeout = 1500;
        public const int ModbusWriteTimeout = 1500;

        /// <summary>
        /// Start registers of the identity strings. They are passed where a ushort register start
        /// is expected, so any new value must stay within 0–65535.
        /// </summary>
        public const int DeviceNameRegistry = 61440;
        public const int DeviceAlgorithmNameRegistry = 61520;
        public const int DeviceFirmwareVerRegistry = 61456;
        public const int DeviceFactoryNumberRegistry = 61572;
        public const int DeviceProtocolVerRegistry = 61488;
        #endregion

        /// <summary>
        /// Logs and returns null on a version, tree-building, format-conversion, IO or
        /// invalid-operation error. A CryptographicException is logged as a password case and
        /// rethrown, and any other exception is logged and rethrown.
        /// </summary>
        public async Task<Device> ReadConfigurationAsync(
                                            MxDeviceCommunication communication, 
                                            string password, 
                                            CancellationToken cancellationToken)
        {
            Device resultDevice = null;
            const string method = "DeviceModbusConnection";
            var type = GetType();

            try
            {
                // The name, firmware, factory number and protocol reads throw on any Modbus
                // failure. The algorithm name is optional: it becomes null when its read fails or
                // yields empty text.
                var deviceName = await GetStringFromRegister(_master, _slaveAddress, DeviceNameRegistry, 16);

                var deviceAlgorithmNameRegistry = await TryGetStringFromRegister(_master, _slaveAddress, DeviceAlgorithmNameRegistry, 16);

                var deviceFirmwareVer = await GetStringFromRegister(_master, _slaveAddress, DeviceFirmwareVerRegistry, 16);

                var deviceFactoryNumber = await GetStringFromRegister(_master, _slaveAddress, DeviceFactoryNumberRegistry, 16);

                var deviceProtocolVer = await GetStringFromRegister(_master, _slaveAddress, DeviceProtocolVerRegistry, 16);
                // The identity is written onto communication before the calibration read, so the
                // caller's object keeps these values even when the calibration step fails and null
                // is returned.
                communication.Id = deviceFactoryNumber;
                communication.Ver = deviceFirmwareVer;
                communication.ProtocolVersion = deviceProtocolVer;
                communication.Dev = deviceName;
                communication.Alg = deviceAlgorithmNameRegistry;
                
                // Чтение файла градуировочных коэффициентов.
                CalibrationTree calibrationTree;
                try
                {
                    calibrationTree = await ReadCalibrationAsync(communication, password, cancellationToken);
                }
                catch (Exception e)
                {
                    // The exception is rethrown so the outer handlers decide the result. An
                    // IOException, for example, is logged here, logged again below, and then
                    // yields null.
                    JalmenexLogging.LogErrorException(type, method, e.Message, e, Resources.ConfigurationProtocol_DeviceReadCalibrFile);
                    throw;
                }

                // ReadCalibrationAsync can itself return null after a logged IO, invalid-operation
                // or format error, so the Device may get a null tree.
                resultDevice = new Device(communication, calibrationTree, new CustomParameterFactory());
            }
            catch (VersionException e)
            {
                JalmenexLogging.LogErrorException(type, method, e.Message, e, Resources.ConfigurationProtocol_AdditionalInfoProtocolVersionNotSupported);
            }
            catch (CryptographicException)
            {
                JalmenexLogging.LogInfoMessage(type, method, "", "password", Resources.ConfigurationProtocol_AdditionalInfoPasswordRequired);

                throw;
            }
            catch (TreeConstructingException e)
            {
                JalmenexLogging.LogErrorException(type, method, e.Message, e, "");
                JalmenexLogging.LogInfoMessage(type, method, communication.Address,
                                           Resources.ConfigurationProtocol_LogConfigurationTreeConstructionError, "");
            }
            catch (ConvertingToConfigFormatException e)
            {
                JalmenexLogging.LogErrorException(type, method, e.Message, e, "");
            }
            catch (IOException e)
            {
                JalmenexLogging.LogErrorException(type, method, e.Message, e, Resources.ConfigurationProtocol_DeviceDisconnectedError);
            }
            catch (InvalidOperationException e)
            {
                JalmenexLogging.LogErrorException(type, method, e.Message, e, Resources.ConfigurationProtocol_DeviceDisconnectedError);
            }
            catch (Exception e)
            {
                JalmenexLogging.LogErrorException(type, method, Resources.ConfigurationProtocol_UnknownError, e, "");
                throw;
            }

            return resultDevice;
        }

        /// <summary>
        /// Загружает конфигурационное дерево устройства.
        /// </summary>
        /// <param name="communication">Коммуникация с устройством.</param>
        /// <param name="password">Пароль.</param>
        /// <param name="cancellationToken">Маркер отмены.</param>
        /// <returns>Конфигурационное дерево устройства.</returns>
        /// <exception cref="ArchiveFileErrorException">Ошибка чтения метаданных коэффициентов устройства.</exception>
        public async Task<CalibrationTree> ReadCalibrationAsync(MxDeviceCommunication communication, string password, CancellationToken cancellationToken)
        {
            CalibrationTree calibrationTree = null;
            DeviceMetaData metaDataFromFile = null;
            const string method = "ReadCalibrationAsync";
            var type = GetType();

            try
            {
                DeviceMetaData deviceMetaData;
                try
                {
                    // Any failure reading the device name is logged and replaced by
                    // DeviceMetaDataException, so the specific Modbus error type does not reach
                    // the outer handlers.
                    deviceMetaData = await ReadDeviceMetaDataAsync(_master, _slaveAddress);
                }
                catch (Exception e)
                {
                    JalmenexLogging.LogErrorException(type, method, string.Format(Resources.ConfigurationProtocol_DeviceMetaDataReadError, Resources.DeviceName) + "\n", e, e.Message);
                    throw new DeviceMetaDataException();
                }

                // The manager's language is chosen from the device name. The same manager both
                // reads the downloaded file and searches stored configurations.
                var configurationManager = new CalibrationConfigurationManager(_languageRecognizeService.GetDeviceLanguage(deviceMetaData)); // чтение файлов конфигураций

                try
                {
                    // A false result (slave error or timeout) leaves the tree null and leads to
                    // the fallback below. Other download or parse errors are only logged and lead
                    // there too. A CryptographicException is rethrown unlogged here and logged by
                    // the outer handler as a password case.
                    var isSuccessfulDownload = await GetMxDeviceCalibration(_master, _slaveAddress, password, cancellationToken);
                    if (isSuccessfulDownload)
                    {
                        calibrationTree = configurationManager.ReadConfiguration();
                    }
                }
                catch (CryptographicException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    JalmenexLogging.LogErrorException(type, method, Resources.ConfigurationProtocol_DeviceReadCalibrFile + "\n" + e.Message + "\n", e, e.Message);
                }

                // This stays false when no tree or no DeviceName was read, so each such case takes
                // the fallback lookup.
                bool isTreeDeviceNamesEqual = false;

                if (calibrationTree?.DeviceName != null)
                {
                    metaDataFromFile = new DeviceMetaData { Name = calibrationTree.DeviceName.ParameterValue };
                }

                if (metaDataFromFile != null)
                {
                    isTreeDeviceNamesEqual = configurationManager.AreDeviceMetaDataEqual(metaDataFromFile, deviceMetaData);
                }

                // The mismatch is logged only when both names exist: a file naming device A, read
                // from device B, logs "A / B". A missing tree falls back without this log.
                if (!isTreeDeviceNamesEqual && metaDataFromFile != null && deviceMetaData != null)
                {
                    JalmenexLogging.LogErrorException(type,
                                                  method,
                                                  string.Empty,
                                                  string.Format(Resources.ConfigurationProtocol_DeviceMetaDataEquityError,
                                                                metaDataFromFile.Name + " / " + deviceMetaData.Name),
                                                  null,
                                                  string.Empty);
                }

                if (!isTreeDeviceNamesEqual)
                {
                    try
                    {
                        // Fallback: a stored configuration is looked up by the name read from the
                        // device, and any failure becomes ArchiveFileErrorException.
                        calibrationTree = configurationManager.LookForConfiguration(deviceMetaData.Name);
                    }
                    catch (Exception e)
                    {
                        JalmenexLogging.LogErrorException(type, method, Resources.ConfigurationProtocol_DeviceReadCalibrFileHarsDriveError, e, e.Message);
                        throw new ArchiveFileErrorException();
                    }
                }

                // Both validators run on whichever tree is kept, downloaded or found. The second
                // validator is picked by the tree's protocol name, and either rejection throws
                // ArchiveFileErrorException.
                if (!LinksValidator.IsValid(calibrationTree))
                {
                    throw new ArchiveFileErrorException();
                }

                if (!CalibrationTreeValidatorFactory.GetInstance(calibrationTree.ProtocolName).IsValid(calibrationTree))
                {
                    throw new ArchiveFileErrorException();
                }
            }
            catch (FileNotFoundException e)
            {
                JalmenexLogging.LogErrorException(type, method, e.Message, e, e.Message);
                throw;
            }
            catch (CryptographicException)
            {
                JalmenexLogging.LogInfoMessage(type, method, "", "password", Resources.ConfigurationProtocol_AdditionalInfoPasswordRequired);
                throw;
            }
            catch (ConvertingToConfigFormatException e)
            {
                // These three cases log and return the tree as it stands, which is null or
                // unvalidated if the error came before validation.
                JalmenexLogging.LogErrorException(type, method, e.Message, e, "");
            }
            catch (IOException e)
            {
                JalmenexLogging.LogErrorException(type, method, e.Message, e, Resources.ConfigurationProtocol_DeviceDisconnectedError);
            }
            catch (InvalidOperationException e)
            {
                JalmenexLogging.LogErrorException(type, method, e.Message, e, Resources.ConfigurationProtocol_DeviceDisconnectedError);
            }
            catch (KeyNotFoundException e)
            {
                // A missing key is treated as a metadata read error and reported as
                // ArchiveFileErrorException.
                JalmenexLogging.LogErrorException(type, method, string.Format(Resources.ConfigurationProtocol_DeviceMetaDataReadError, Resources.DeviceName) + "\n", e, e.Message);
                throw new ArchiveFileErrorException();
            }
            catch (Exception e)
            {
                JalmenexLogging.LogErrorException(type, method, Resources.ConfigurationProtocol_UnknownError, e, "");
                throw;
            }

            return calibrationTree;
        }

        #region private methods

        #region MxDevice

        /// <summary>
        /// Скачивает градуировочные коэффициенты с устройства и записывает в файл.
        /// </summary>
        /// <param name="master">Мастер.</param>
        /// <param name="slaveAddress">Адрес устройства.</param>
        /// <param name="password">Пароль.</param>
        /// <param name="cancellationToken">Маркер отмены.</param>
        /// <returns>Флаг успешной загрузки файла.</returns>
        private async Task<bool> GetMxDeviceCalibration(ModbusMaster master, byte slaveAddress, string password, CancellationToken cancellationToken)
        {
            const string method = "GetMxDeviceCalibration";
            var type = GetType();

            try
            {
                // The whole calibration record is read in one file-record request at a fixed
                // address, and SaveData receives the password.
                var result = await master.ReadFileRecordAsync(slaveAddress, 0xFFA0, cancellationToken);
                var cbd = new CalibDeviceSerializer(result);
                cbd.SaveData(password);
                return true;
            }
            catch (SlaveException)
            {
                // Slave errors and timeouts are logged as info and reported as false. Any other
                // exception, including one from SaveData, propagates to ReadCalibrationAsync.
                JalmenexLogging.LogInfoMessage(type, method, string.Empty, Resources.ConfigurationProtocol_LogCalibDownloadError, "");
            }
            catch (TimeoutException)
            {
                JalmenexLogging.LogInfoMessage(type, method, string.Empty, Resources.ConfigurationProtocol_LogCalibDownloadError, "");
            }

            return false;
        }

        /// <summary>
        /// The metadata holds only the name, read from the same registers as
        /// ReadConfigurationAsync's first read.
        /// </summary>
        private static async Task<DeviceMetaData> ReadDeviceMetaDataAsync(ModbusMaster master, byte address)
        {
            var name = await GetStringFromRegister(master, address, DeviceNameRegistry, 16);

            return new DeviceMetaData
            {
                Name = name
            };
        }

        #endregion

        /// <summary>
        /// BitConverter splits each 16-bit register into two bytes in host byte order (low byte
        /// first on little-endian machines). Every zero byte is dropped, not just trailing ones,
        /// and the rest is decoded as code page 1251 and trimmed at the end. Example: registers
        /// 0x4142 and 0x0043 give bytes 42 41 43 00, which decode to "BAC". Errors are logged with
        /// the start register and rethrown.
        /// </summary>
        public static async Task<string> GetStringFromRegister(ModbusMaster master, byte address, ushort regStart, ushort length)
        {
            try
            {
                var regs = await master.ReadHoldingRegistersAsync(address, regStart, length);
                return Encoding.GetEncoding(1251).GetString(regs
                                                .SelectMany(BitConverter.GetBytes)
                                                .Where(b => b != 0)
                                                .ToArray()).TrimEnd();
            }
            catch (Exception e)
            {
                JalmenexLogging.LogErrorException(typeof(DeviceModbusConnection), "GetStringFromRegister", regStart.ToString(), e, "");
                throw;
            }
        }


        /// <summary>
        /// Метод для получения строки уставок из регистров устройства,
        /// если регистр находится в недопустимей зоне или строка пуста, возвращается null
        /// </summary>
        public static async Task<string> TryGetStringFromRegister(ModbusMaster master, byte address, ushort regStart, ushort length)
        {
            // Any read failure becomes null. Empty text does too: all-zero registers decode to ""
            // and return null.
            try
            {
                var result = await GetStringFromRegister(master, address, regStart, length);
                return result != string.Empty ? result : null;
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
