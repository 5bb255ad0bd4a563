/*
 * Keeps a device's parameter tree and its communication link, and moves parameter and attribute
 * values between the two. Reads and writes go through DeviceCommunication, using Retry.Do and the
 * shared NumberOfRetries, and then set each parameter's IsChanged and Status from the result.
 * CheckParameterValuesForDifference reads current values, marks parameters that differ as edited,
 * and turns offline or conflict errors into the IsDeviceOnline and IsDeviceConflict flags, which
 * raise events when they change. A flat parameter list and two id-keyed maps are built lazily from
 * RootParameterCatalogue. They are created in the constructor and again in OnDeserialized, because
 * their fields are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.Options;
using Configurer.CommonObjects.Services;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.Common.Tools.Crypto;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.Configuration;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;
using Enum = Configurer.CommonObjects.ValueTypes.Enum;

namespace Configurer.CommonObjects.ProjectClasses
{
    /// <summary>
    /// Устройство
    /// </summary>
    [DataContract(IsReference = true)]
    public class Device : IPasswordProtected, IParametersRepository
    {
        /// <summary>
        /// Количество повторных попыток чтения параметров
        /// </summary>
        private const int NumberOfRetries = 3;

        /// <summary>Значение, указывающее, находится ли устройство в сети.</summary>
        [IgnoreDataMember]
        private bool _isDeviceOnline;

        /// <summary>Значение, указывающее, находится ли устройство в конфликте.</summary>
        [IgnoreDataMember]
        private bool _isDeviceConflict;

        /// <summary>
        /// Параметры устройства, лениво инициализируемые
        /// </summary>
        [IgnoreDataMember]
        private Lazy<List<Parameter>> _allDeviceParameters;

        /// <summary>
        /// Словарь параметров с типами общения, лениво инициализируемый
        /// </summary>
        [IgnoreDataMember]
        private Lazy<Dictionary<object, IParametersCommunication>> _idToCommunication;

        /// <summary>
        /// Словарь параметров по идентификатору общения, лениво инициализируемый
        /// </summary>
        [IgnoreDataMember]
        private Lazy<Dictionary<object, Parameter>> _comIdToParameter;

        /// <summary>Способ связи с устройством.</summary>
        private IDeviceCommunication _deviceCommunication;

        /// <summary>Пользовательское имя устройства.</summary>
        private string _userDeviceName;

        /// <summary>
        /// Known types коллекция
        /// </summary>
        public static readonly List<Type> KnownTypes = new List<Type>
        {
            typeof (Device),
            typeof (Parameter),
            typeof (EnumValue),
            typeof (Enum),
            typeof (FixPoint),
            typeof (List<Enum>),
            typeof (System.Net.IPAddress),
            typeof (ParameterCatalogue),

            typeof (Attribute),
            typeof (AccessRights),
            typeof (ElementType),
            typeof (Guid),
            typeof (ErrorLevel),
            typeof (AttributeSharedRegister),
            typeof (CommunicationOption),
            typeof (NetworkCommunicationOption),
            typeof (UARTCommunicationOption),
            typeof (CurrentIpAddressOption),
            typeof (CurrentTcpPortOption),
            typeof (CommunicationConfigurationOption),
            typeof (UniversalGatewayRoutesCountOption),
            typeof (UniversalGatewayRouteOption),
            typeof (UniversalGatewayModeOption),
            typeof (NetworkCommunicationConfigurationOption),
            typeof (TimeSettingsOption),
            typeof (AdditionalIdOption),
            typeof (ArchivingPeriodOption),
            typeof (ArchiveFilesAmountOption),
            typeof (ArchiveVolumeOption),
            typeof (ArchiveOption),
            typeof (List<IOption>),
            typeof (List<AdditionalStatus>),
            typeof (AdditionalStatus),
            typeof (DataValidators.NumericValidator<decimal>),
            typeof (DataValidators.NumericValidator<float>),
            typeof (DataValidators.NumericValidator<long>),
            typeof (DataValidators.NumericValidator<ulong>),
            typeof (DataValidators.NumericValidator<int>),
            typeof (DataValidators.NumericValidator<FixPoint>),
            typeof (DataValidators.NumericValidator<DateTime>),
            typeof (DataValidators.NumericValidator<TimeSpan>),
            typeof (DataValidators.BaseStringValidator),
            typeof (DataValidators.LinkedValueValidator),
            typeof (DataValidators.EnumValidator),
            typeof (IDeviceAdvancedInfo)
        };

        /// <summary>
        /// Дефолтный конструктор
        /// </summary>
        /// <param name="rootParameterCatalogue">Дерево параметров</param>
        /// <param name="comDevice">Тип подключения</param>
        /// <param name="deviceName">Имя устройства</param>
        /// <param name="statuses">Статусы устройства</param>
        /// <param name="cryptoKey"></param>
        public Device(ParameterCatalogue rootParameterCatalogue, IDeviceCommunication comDevice, string deviceName, IList<AdditionalStatus> statuses = null, object cryptoKey = null)
        {
            // Both names start out the same. Setting UserDeviceName here raises
            // UserDeviceNameChanged, but no handler can be attached yet inside the constructor.
            DeviceName = deviceName;
            UserDeviceName = deviceName;
            // A null catalogue becomes ParameterCatalogue.Empty, so the tree walks in
            // GetAllParameters and CompareTrees always have a root to start from.
            RootParameterCatalogue = rootParameterCatalogue ?? ParameterCatalogue.Empty;
            // The setter already points CurrentDevice back at this device, so comDevice must not
            // be null; a null value throws NullReferenceException inside the setter.
            DeviceCommunication = comDevice;
            DeviceCommunication.CurrentDevice = this;
            // Each constructed device gets a new Guid, and GetHashCode relies on it. After
            // deserialization the stored Id is restored instead.
            Id = Guid.NewGuid();
            Statuses = statuses ?? new List<AdditionalStatus>();
            Key = cryptoKey;
            DeviceAdvancedInfos = new List<IDeviceAdvancedInfo>();

            // The caches must exist before anything reads AllDeviceParameters or the lookup
            // methods. They are only built on first use, so the catalogue can be set before they
            // fill.
            LazyInitialization();
        }

        /// <summary>Корневой каталог для всех параметров устройства.</summary>
        [DataMember]
        public ParameterCatalogue RootParameterCatalogue { get; private set; }

        /// <summary>Уникальный идентификатор экземпляра устройства.</summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>Имя устройства.</summary>
        [DataMember]
        public string DeviceName { get; private set; }

        /// <summary>
        /// The key is a DataMember, so a password key stays with the saved device.
        /// IsPasswordProtected and VerifyPassword read it directly.
        /// </summary>
        [DataMember]
        private object _key;

        /// <summary>
        /// Пользовательское имя устройства
        /// </summary>
        [DataMember]
        public string UserDeviceName
        {
            get
            {
                return _userDeviceName;
            }

            set
            {
                // There is no equality check, so assigning the same name again still raises
                // UserDeviceNameChanged.
                _userDeviceName = value;
                RaiseUserDeviceNameChanged();
            }
        }

        /// <summary>Способ связи с устройством.</summary>
        [DataMember]
        public IDeviceCommunication DeviceCommunication
        {
            get
            {
                return _deviceCommunication;
            }

            set
            {
                _deviceCommunication = value;
                // This back-link lets the communication object know which device it serves.
                // OnDeserialized also restores it if it is missing after loading.
                _deviceCommunication.CurrentDevice = this;
            }
        }

        /// <summary>Свойство, являющееся коллекцией текущих свойств устройства.</summary>
        [DataMember]
        public IList<AdditionalStatus> Statuses { get; private set; }

        /// <summary>
        /// Дополнительная информация об устройстве
        /// </summary>
        [DataMember]
        public IList<IDeviceAdvancedInfo> DeviceAdvancedInfos { get; set; }

        /// <summary>
        /// Находится ли устройство в сети
        /// </summary>
        public bool IsDeviceOnline
        {
            get
            {
                return _isDeviceOnline;
            }

            set
            {
                // The guard means DeviceOnlineStatusChanged fires only on real transitions. For
                // example, setting false twice in a row raises the event once, or not at all if
                // the value was already false.
                if (_isDeviceOnline == value)
                {
                    return;
                }

                _isDeviceOnline = value;
                RaiseDeviceOnlineStatusChanged();
            }
        }

        /// <summary>
        /// Находится ли устройство в конфликте
        /// </summary>
        public bool IsDeviceConflict
        {
            get
            {
                return _isDeviceConflict;
            }

            set
            {
                // Same transition guard as IsDeviceOnline: DeviceConflictStatusChanged fires only
                // when the flag actually flips.
                if (_isDeviceConflict == value)
                {
                    return;
                }

                _isDeviceConflict = value;
                RaiseDeviceConflictStatusChanged();
            }
        }

        /// <summary>
        /// Считывает обновленные значения заданых параметров
        /// </summary>
        /// <param name="parameters">параметры, которые требуется обновить</param>
        /// <returns>Задача операции считывания параметров</returns>
        public async Task<ReadWriteResult> ReadParameters(IReadOnlyList<Parameter> parameters = null)
        {
            const string method = "ReadParameters";
            var type = GetType();
            var sw = new System.Diagnostics.Stopwatch();
            // The stopwatch covers the whole read, including retries and the attribute pass. The
            // finally block logs its elapsed time.
            sw.Start();
            // The boolean flag marks the start log entry (true); the finally block writes the
            // matching finish entry (false).
            JalmenexLogging.LogMethodStartingFinished(type, method, string.Empty, true, string.Empty);
            try
            {
                // A null or empty list means all device parameters. For example, passing an empty
                // list reads every parameter in the tree.
                var parametersToUpdate = parameters != null && parameters.Any() ? parameters : AllDeviceParameters;

                // считываем параметры (вложенных атрибутов не содержат, это параметры верхнего уровня)
                var result = await Retry.Do(() => DeviceCommunication.UpdateParameters(parametersToUpdate.Where(par => par.CommunicationParameters != null && (par.AccessRights == AccessRights.Read || par.AccessRights == AccessRights.ReadWrite))), TimeSpan.FromSeconds(1), NumberOfRetries); // считываем изменяемые параметры
                // Parameters read with a value error are skipped here, so they keep their
                // IsChanged flag and their previous Status.
                foreach (var updatedParameter in result.UpdatedParameters.Where(e => !e.IsValueError))
                {
                    updatedParameter.IsChanged = false;
                    updatedParameter.Status = null;
                }

                foreach (var failedParameter in result.FailedParameters)
                {
                    // Each failed parameter gets a new ErrorStatus instance, and that status
                    // change is what raises the device's DeviceParameterChanged event.
                    failedParameter.Status = new ErrorStatus();
                }

                // получаем атрибуты на чтение и запись
                var attributes = new List<Attribute>();
                // Attributes are gathered from every parameter in the request, whether or not its
                // own value read succeeded.
                foreach (var parameter in parametersToUpdate)
                {
                    attributes.AddRange(parameter.Attributes);
                }

                // Only attributes with communication settings and read access are sent to the
                // device. If there are none, the attribute request is skipped entirely and the
                // parameter result is returned as-is.
                var attsWithCommunication = attributes.FindAll(att => att.CommunicationParameters != null && (att.AccessRights == AccessRights.Read || att.AccessRights == AccessRights.ReadWrite));
                if (attsWithCommunication.Any())
                {
                    // UpdateAttributes also receives the owning parameters that have at least one
                    // attribute with communication settings.
                    var paramsWithAtts = parametersToUpdate.Where(parameter => parameter.Attributes != null).Where(parameter => parameter.Attributes.Any(attribute => attribute.CommunicationParameters != null)).ToList();
                    var attributeResult = await Retry.Do(() => DeviceCommunication.UpdateAttributes(attsWithCommunication, paramsWithAtts), TimeSpan.FromSeconds(1), NumberOfRetries);

                    result.UpdatedAttributes = attributeResult.UpdatedAttributes.Where(e => !e.IsValueError).ToList();
                    result.FailedAttributes = attributeResult.FailedAttributes;
                    // The overall status becomes Fail if the attribute pass failed, and otherwise
                    // keeps the parameter pass status. For example, parameters Success plus
                    // attributes Fail gives Fail; parameters Fail plus attributes Success stays
                    // Fail.
                    result.Status = attributeResult.Status == ReadWriteStatus.Fail ? attributeResult.Status : result.Status;

                    foreach (var attribute in attributeResult.UpdatedAttributes.Where(e => !e.IsValueError))
                    {
                        attribute.IsChanged = false;
                        // The owner is found by searching every requested parameter's Attributes
                        // for this attribute. The first match wins.
                        var parameter = parametersToUpdate.FirstOrDefault(param => param.Attributes.Contains(attribute));
                        if (parameter?.Status is ErrorStatus)
                        {
                            // This runs after the parameter loops, so a successful attribute read
                            // clears an ErrorStatus set on its owner earlier in this call or by a
                            // previous operation.
                            parameter.Status = null;
                        }
                    }

                    foreach (var failedAttribute in attributeResult.FailedAttributes)
                    {
                        var parameter = parametersToUpdate.FirstOrDefault(param => param.Attributes.Contains(failedAttribute));
                        if (parameter != null)
                        {
                            // A failed attribute marks its owner with ErrorStatus, even if the
                            // owner's own value read succeeded and its status was cleared above.
                            parameter.Status = new ErrorStatus();
                        }
                    }
                }

                return result;
            }
            catch (AggregateException ae)
            {
                // Retry failures can arrive wrapped in an AggregateException. The first inner
                // DeviceOfflineException or DeviceConflictException is rethrown on its own, so
                // callers can catch those types directly.
                foreach (var innerException in ae.InnerExceptions)
                {
                    if (innerException is DeviceOfflineException)
                    {
                        throw innerException;
                    }

                    if (innerException is DeviceConflictException)
                    {
                        throw innerException;
                    }
                }

                JalmenexLogging.LogInfoException(type, method, DeviceCommunication.Address, ae, string.Empty);
                // Any other aggregate is logged with the device address and rethrown unchanged.
                throw;
            }
            finally
            {
                // This runs on success and on failure, so every start entry gets a matching finish
                // entry and an elapsed-time entry.
                JalmenexLogging.LogMethodStartingFinished(type, method, string.Empty, false, string.Empty);
                sw.Stop();
                JalmenexLogging.LogElapsedTime(type, method, sw.Elapsed);
            }
        }

        /// <summary>
        /// Записывает значения заданых параметров в устройство
        /// </summary>
        /// <param name="parameters">Параметры, которые требуются записать</param>
        /// <returns>Задача операции записи параметров</returns>
        public async Task<ReadWriteResult> WriteParameters(IReadOnlyList<Parameter> parameters = null)
        {
            const string method = "WriteParameters";
            var type = GetType();
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            JalmenexLogging.LogMethodStartingFinished(type, method, string.Empty, true, string.Empty);
            try
            {
                // The request is copied into a List, so the several passes below all work on one
                // fixed set.
                var parametersToWrite = parameters != null && parameters.Any() ? parameters.ToList() : AllDeviceParameters.ToList();

                // If any changed parameter holds an invalid value, the whole write stops before
                // anything is sent. ParameterErrorValueException is not an AggregateException, so
                // it goes straight to the caller after the finally logging.
                var errorValueExists = parametersToWrite.Any(param => param.IsValueError && param.IsChanged);
                if (errorValueExists)
                {
                    throw new ParameterErrorValueException();
                }

                // This empty default gives the attribute pass a result object to fill when no
                // parameter has changed.
                var dpResult = new ReadWriteResult(new List<Parameter>(), string.Empty);

                // The parameter write is skipped when no parameter is marked changed; attributes
                // are still checked below.
                if (parametersToWrite.Any(param => param.IsChanged))
                {
                    // Only parameters that have communication settings, are marked changed, and
                    // whose access rights are not Read are sent. Each retry attempt re-evaluates
                    // this filter.
                    dpResult = await Retry.Do(() => DeviceCommunication.WriteParameters(parametersToWrite.Where(par => par.CommunicationParameters != null && par.IsChanged && (par.AccessRights != AccessRights.Read || (par.AccessRights == AccessRights.Read && par.AccessRights == AccessRights.None)))), TimeSpan.FromSeconds(1), NumberOfRetries); // записываем изменяемые параметры

                    // Unlike the read path, every updated parameter is reset here, including those
                    // reporting a value error.
                    foreach (var updatedParameter in dpResult.UpdatedParameters)
                    {
                        updatedParameter.IsChanged = false;
                        updatedParameter.Status = null;
                    }

                    foreach (var failedParameter in dpResult.FailedParameters)
                    {
                        failedParameter.Status = new ErrorStatus();
                    }
                }

                // получаем атрибуты на чтение и запись
                var attributes = new List<Attribute>();
                foreach (var parameter in parametersToWrite)
                {
                    attributes.AddRange(parameter.Attributes);
                }

                // Attributes are selected the same way as parameters: they need communication
                // settings, a change flag, and access rights other than Read.
                var attsWithCommunication = attributes.FindAll(att => att.CommunicationParameters != null && att.IsChanged && (att.AccessRights != AccessRights.Read || (att.AccessRights == AccessRights.Read && att.AccessRights == AccessRights.None)));
                if (attsWithCommunication.Any())
                {
                    var paramsWithAtts = parametersToWrite.Where(parameter => parameter.Attributes != null).Where(parameter => parameter.Attributes.Any(attribute => attribute.CommunicationParameters != null)).ToList();
                    var attributeResult = await Retry.Do(() => DeviceCommunication.WriteAttributes(attsWithCommunication, paramsWithAtts), TimeSpan.FromSeconds(1), NumberOfRetries); // записываем изменяемые атрибуты

                    dpResult.UpdatedAttributes = attributeResult.UpdatedAttributes.Where(e => !e.IsValueError).ToList();
                    dpResult.FailedAttributes = attributeResult.FailedAttributes;
                    // The status merges as in ReadParameters: a failed attribute write makes the
                    // overall result Fail.
                    dpResult.Status = attributeResult.Status == ReadWriteStatus.Fail ? attributeResult.Status : dpResult.Status;

                    foreach (var attribute in attributeResult.UpdatedAttributes.Where(e => !e.IsValueError))
                    {
                        attribute.IsChanged = false;
                        // The lookup is the same as in ReadParameters: the first requested
                        // parameter whose Attributes contain this attribute is taken as its owner.
                        var parameter = parametersToWrite.FirstOrDefault(param => param.Attributes.Contains(attribute));
                        if (parameter?.Status is ErrorStatus)
                        {
                            parameter.Status = null;
                        }
                    }

                    foreach (var failedAttribute in attributeResult.FailedAttributes)
                    {
                        var parameter = parametersToWrite.FirstOrDefault(param => param.Attributes.Contains(failedAttribute));
                        if (parameter != null)
                        {
                            // A failed attribute write sets ErrorStatus on its owner, overriding a
                            // cleared status from the parameter pass.
                            parameter.Status = new ErrorStatus();
                        }
                    }
                }

                return dpResult;
            }
            catch (AggregateException ae)
            {
                // The offline and conflict exceptions are unwrapped here the same way as in
                // ReadParameters.
                foreach (var innerException in ae.InnerExceptions)
                {
                    if (innerException is DeviceOfflineException)
                    {
                        throw innerException;
                    }

                    if (innerException is DeviceConflictException)
                    {
                        throw innerException;
                    }
                }

                JalmenexLogging.LogInfoException(type, method, DeviceCommunication.Address, ae, string.Empty);
                throw;
            }
            finally
            {
                JalmenexLogging.LogMethodStartingFinished(type, method, string.Empty, false, string.Empty);
                sw.Stop();
                JalmenexLogging.LogElapsedTime(type, method, sw.Elapsed);
            }
        }

        /// <summary>
        /// Проверяет значения всех параметров в устройстве на невалидность
        /// </summary>
        /// <returns>Задача операции проверки параметров</returns>
        public async Task CheckParameterValuesForDifference()
        {
            try
            {
                // Only writable, non-erroneous parameters with communication settings are checked.
                // Parameters that carry a CommunicationConfigurationOption are left out.
                var paramsToCheck = AllDeviceParameters.Where(par => par.CommunicationParameters != null && par.AccessRights == AccessRights.ReadWrite && !par.IsValueError && !par.Options.OfType<CommunicationConfigurationOption>().Any()).ToList();
                // Values are read once, with no Retry.Do. The result is keyed by parameter and
                // holds the value currently on the device.
                var results = await DeviceCommunication.ReadParametersValues(paramsToCheck);

                // An empty dictionary is the fallback, so devices without attribute support still
                // get their parameters compared.
                var attributes = new Dictionary<Attribute, object>();
                try
                {
                    // Only ReadWrite attributes of the checked parameters are read.
                    attributes = await DeviceCommunication.ReadAttributesValues(paramsToCheck.SelectMany(p => p.Attributes).Where(a => a.AccessRights == AccessRights.ReadWrite), paramsToCheck);
                }
                catch (Exception e) when (e is System.NotSupportedException || e is System.NotImplementedException)
                {
                    // A device type that does not support attributes only produces an info log
                    // entry, and the comparison goes on with parameters alone.
                    JalmenexLogging.LogInfoMessage(GetType(), "CheckParameterValuesForDifference", string.Empty, "Атрибуты не поддерживаются данным типом устройства");
                }

                // если значения параметров отличаются, то выставляем параметру флаг IsChanged = true
                foreach (var parameter in results.Keys)
                {
                    var attsWithValudDif = attributes.Where(a => a.Key.ParentParameter == parameter);
                    var hasChangedAttrs = false;
                    foreach (var att in attsWithValudDif)
                    {
                        // The attribute flag is set both ways, so an attribute whose device value
                        // matches its local value gets IsChanged cleared.
                        att.Key.IsChanged = !att.Key.Value.Equals(att.Value);
                        hasChangedAttrs = hasChangedAttrs || att.Key.IsChanged;
                    }

                    // A parameter is marked edited if its value or any of its attributes differs.
                    // For example, equal values but one changed attribute still gives IsChanged
                    // true. This method never sets a parameter back to unchanged.
                    if (!parameter.Value.Equals(results[parameter]) || hasChangedAttrs)
                    {
                        parameter.IsChanged = true;
                        parameter.Status = new EditedStatus();
                    }
                }
            }
            catch (DeviceConflictException dce)
            {
                // A conflict flagged as IsMxDevice is treated as the device being offline, with
                // the conflict cleared; any other conflict sets IsDeviceConflict. Both setters
                // raise their events on change.
                if (dce.IsMxDevice)
                {
                    IsDeviceConflict = false;
                    IsDeviceOnline = false;
                }
                else
                {
                    IsDeviceConflict = true;
                }
            }
            catch (DeviceOfflineException)
            {
                // Offline and conflict errors are absorbed and turned into state flags; the method
                // then completes normally.
                IsDeviceOnline = false;
            }
            catch (Exception ex)
            {
                // Every other exception is logged as an error and rethrown.
                JalmenexLogging.LogErrorException(typeof(Device), "CheckParameterValuesForDifference", string.Empty, ex, string.Empty);
                throw;
            }
        }

        /// <summary>Возвращает все параметры устройства</summary>
        public IReadOnlyList<Parameter> AllDeviceParameters
        {
            // The first access builds the list and subscribes to status events; after that the
            // same list comes back. Catalogue changes made later are not reflected.
            get { return _allDeviceParameters.Value; }
        }

        /// <summary>
        /// Возвращает все котегории и параметры, записанные в устройстве
        /// </summary>
        /// <returns> Все котегории и параметры, записанные в устройстве</returns>
        private List<Parameter> GetAllParameters()
        {
            foreach (var parameter in GetAllParameters(RootParameterCatalogue))
            {
                // Because this runs inside the Lazy factory, each parameter is subscribed once.
                // Any later status change on any parameter raises DeviceParameterChanged with the
                // device as sender.
                parameter.StatusChanged += (sender, args) =>
                {
                    DeviceParameterChanged?.Invoke(this, EventArgs.Empty);
                };
            }

            // The tree is walked a second time to build the returned list.
            return GetAllParameters(RootParameterCatalogue);
        }

        /// <summary>
        /// Возвращает все каталоги, котегории и параметры
        /// </summary>
        /// <param name="parameterCatalogue">Корневой каталог</param>
        /// <returns>Все каталоги, котегории и параметры</returns>
        private static List<Parameter> GetAllParameters(ParameterCatalogue parameterCatalogue)
        {
            var parametrs = new List<Parameter>();
            // The order is depth-first: a catalogue's own parameters come before those of its
            // subcatalogues. For example, a root with parameters A and B and a subcatalogue
            // holding C gives [A, B, C].
            parametrs.AddRange(parameterCatalogue.Parameters);
            foreach (var subCatalogue in parameterCatalogue.SubCatalogues)
            {
                parametrs.AddRange(GetAllParameters(subCatalogue));
            }

            return parametrs;
        }

        /// <summary>
        /// Иницилизирует IdToCommunication 
        /// </summary>
        /// <returns> IdToCommunication, имеющий словарь параметров с типами общения </returns>
        private Dictionary<object, IParametersCommunication> IdToCommunicationInitilize()
        {
            var dict = new Dictionary<object, IParametersCommunication>();
            var parameters = AllDeviceParameters.ToList();
            var error = false;
            // Every parameter must have CommunicationParameters here; a null one throws
            // NullReferenceException, which this catch does not handle.
            foreach (var par in AllDeviceParameters)
            {
                try
                {
                    dict.Add(par.CommunicationParameters.Id, par.CommunicationParameters);
                }
                catch (ArgumentException)
                {
                    // Duplicates are only recorded while the loop goes on, so every clash is
                    // logged before one exception is thrown.
                    error = true;
                    // Search order matches iteration order, so First returns the earlier parameter
                    // that already holds this Id in the dictionary.
                    var dublicated = parameters.First(p => p.CommunicationParameters.Id.Equals(par.CommunicationParameters.Id));
                    JalmenexLogging.LogErrorMessage(typeof(Device), "IdToCommunicationInitilize", par.CommunicationParameters.Id.ToString(), $"Same id {par.FullName} - {par.CommunicationParameters.Id} with {dublicated.FullName}");
                }
            }

            if (error)
            {
                // The exception escapes from the Lazy factory. A Lazy built with default settings
                // caches it, so later lookups rethrow it instead of rebuilding the map.
                throw new ArgumentException("ID already exist");
            }

            return dict;
        }

        /// <summary>
        /// Возвращает параметр общения по его ID
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>Параметр общения</returns>
        public IParametersCommunication GetParameterCommunicationById(object id)
        {
            IParametersCommunication communication;
            // The first call builds the map, which can throw ArgumentException if two parameters
            // share a communication Id. An unknown id returns null instead of throwing.
            if (!_idToCommunication.Value.TryGetValue(id, out communication))
            {
                return null;
            }

            return communication;
        }

        /// <summary>
        /// Иницилизирует ComIdToParameter 
        /// </summary>
        /// <returns>ComIdToParameter, имеющий словарь параметров с id</returns>
        private Dictionary<object, Parameter> ComIdToParameter()
        {
            var dict = new Dictionary<object, Parameter>();
            var error = false;

            foreach (var parameter in AllDeviceParameters)
            {
                try
                {
                    dict.Add(parameter.CommunicationParameters.Id, parameter);
                }
                catch (ArgumentException)
                {
                    error = true;
                    // The indexer returns the parameter added first under the clashing Id, so the
                    // log names both parameters.
                    JalmenexLogging.LogErrorMessage(typeof(Device), "ComIdToParameter", parameter.CommunicationParameters.Id.ToString(), $"Same id {parameter.FullName} - {parameter.CommunicationParameters.Id} with {dict[parameter.CommunicationParameters.Id].FullName}");
                }
            }

            if (error)
            {
                // As with the communication map, one ArgumentException covers all duplicates, and
                // the Lazy wrapper keeps returning it.
                throw new ArgumentException("ID already exist");
            }

            return dict;
        }

        /// <summary>
        /// Возвращает параметр по параметру общения
        /// </summary>
        /// <param name="communication">Параметр связи</param>
        /// <returns>Параметр</returns>
        public Parameter GetParameterByCommunication(IParametersCommunication communication)
        {
            Parameter parameter;

            // The lookup goes by communication.Id rather than by object reference, so a different
            // communication instance with an equal Id still finds the parameter.
            if (!_comIdToParameter.Value.TryGetValue(communication.Id, out parameter))
            {
                return null;
            }

            return parameter;
        }

        /// <summary>
        /// Добавляет известные типы, если таковые еще не были добавлены
        /// </summary>
        /// <param name="knownTypes">Тип</param>
        public static void AddKnownTypes(IEnumerable<Type> knownTypes)
        {
            foreach (var knownType in knownTypes)
            {
                // Contains is a linear check, so each type is added at most once and the original
                // order of the list is kept.
                if (KnownTypes.Contains(knownType))
                {
                    continue;
                }

                KnownTypes.Add(knownType);
            }
        }

        /// <summary>
        /// Возвращает строку, представляющую текущий объект.
        /// </summary>
        /// <returns>
        /// Строка, представляющая текущий объект.
        /// </returns>
        public override string ToString()
        {
            // The factory DeviceName is shown, not the user-editable UserDeviceName.
            return DeviceName;
        }

        /// <summary>
        /// Определяет, равен ли заданный объект текущему объекту.
        /// </summary>
        /// <returns>
        /// <c>true</c>, если заданный объект равен текущему объекту; в противном случае <c>false</c>.
        /// </returns>
        /// <param name="obj">Объект, который следует сравнить с текущим объектом.</param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            var device = obj as Device;
            if (device == null)
            {
                return false;
            }

            // Communications of different runtime types never compare equal, even before their
            // Equals is consulted.
            if (DeviceCommunication.GetType() != device.DeviceCommunication.GetType())
            {
                return false;
            }

            if (!DeviceCommunication.Equals(device.DeviceCommunication))
            {
                return false;
            }

            // Id is not compared, so two separately created devices with equal communication and
            // matching trees count as equal.
            return device.RootParameterCatalogue != null
                   && RootParameterCatalogue != null
                   && CompareTrees(device.RootParameterCatalogue);
        }

        /// <summary>
        /// Особое обозначение хэш-функции.<BR/>Служит для определения уникальности объекта. Является ключом у объекта в <BR/>Словаре.
        /// </summary>
        /// <returns>
        /// Значение хеш-функции для конкретного объекта.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // The hash comes only from Id, which is fixed per instance and restored on
            // deserialization.
            return Id.GetHashCode();
        }

        /// <summary>Событие, инициируемое при смене статуса устройства.</summary>
        public event EventHandler<bool> DeviceOnlineStatusChanged;

        /// <summary>Событие, инициируемое при смене статуса устройства.</summary>
        public event EventHandler<bool> DeviceConflictStatusChanged;

        /// <summary>Событие, инициируемое при смене имени устройства.</summary>
        public event EventHandler<bool> UserDeviceNameChanged;

        /// <summary>Событие, инициируемое при смене статуса параметра устройств.</summary>
        public event EventHandler DeviceParameterChanged;

        /// <summary>
        /// Сравнивает кэшированные деревья с реальными
        /// </summary>
        /// <param name="rootCatalogue">Корневой каталог другого дерева</param>
        /// <returns>Конфигурации одинаковые</returns>
        public bool CompareTrees(ParameterCatalogue rootCatalogue)
        {
            try
            {
                // Any mismatch or any exception during the comparison yields false, never an
                // error.
                if (RootParameterCatalogue == null || rootCatalogue == null)
                {
                    return false;
                }

                // корневые каталоги не совпадают
                if (!RootParameterCatalogue.Id.Equals(rootCatalogue.Id))
                {
                    return false;
                }

                // проверяем кол-во подкаталогов и параметров в текущем каталоге
                if (RootParameterCatalogue.Parameters.Count != rootCatalogue.Parameters.Count || RootParameterCatalogue.SubCatalogues.Count != rootCatalogue.SubCatalogues.Count) // кол-во параметров не совпадают
                {
                    return false;
                }

                // проверяем коллекцию параметров текущего каталога
                var paramsEq = CompareParameters(RootParameterCatalogue.Parameters, rootCatalogue.Parameters);
                if (!paramsEq) // параметры не совпадают
                {
                    return false;
                }

                // рекурсивно проверяем подкаталоги
                return
                    !rootCatalogue.SubCatalogues.Where((catalog, i) => !CompareCatalogues(RootParameterCatalogue.SubCatalogues[i], catalog)).Any(); // есть несовпадения
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Сравнение котоглогов параметров
        /// </summary>
        /// <param name="catalogOne">Первый каталог параметров</param>
        /// <param name="catalogueTwo">Второй каталог параметров</param>
        /// <returns>Конфигурации одинаковые</returns>
        private bool CompareCatalogues(ParameterCatalogue catalogOne, ParameterCatalogue catalogueTwo)
        {
            // Nested catalogues are matched first by Id, then by subcatalogue count, then by their
            // parameters.
            if (!catalogOne.Id.Equals(catalogueTwo.Id))
            {
                return false;
            }

            if (catalogOne.SubCatalogues.Count != catalogueTwo.SubCatalogues.Count)
            {
                return false;
            }

            // Parameter counts are checked inside CompareParameters, so this method does not check
            // them separately.
            var paramsEq = CompareParameters(catalogOne.Parameters, catalogueTwo.Parameters);
            if (!paramsEq)
            {
                return false;
            }

            // The recursion pairs subcatalogues by index; the count check above keeps
            // catalogueTwo.SubCatalogues[i] in range.
            return !catalogOne.SubCatalogues.Where((catalog, i) => !CompareCatalogues(catalog, catalogueTwo.SubCatalogues[i])).Any();
        }

        /// <summary>
        /// Сравнение групп параметров
        /// </summary>
        /// <param name="groupOne">Первая группа параметров</param>
        /// <param name="groupTwo">Вторая группа параметров</param>
        /// <returns>Конфигурации одинаковые</returns>
        private bool CompareParameters(IList<Parameter> groupOne, IList<Parameter> groupTwo)
        {
            if (groupOne.Count != groupTwo.Count)
            {
                return false;
            }

            // Parameters are compared pairwise by position using ParameterTypeEquality, and Any
            // stops at the first mismatch.
            return !groupOne.Where((t, i) => !t.ParameterTypeEquality(groupTwo[i])).Any();
        }

        /// <summary>
        /// Выбрасывает событие, информирующее о изменении статуса устройства
        /// </summary>
        private void RaiseDeviceOnlineStatusChanged()
        {
            // The new online state is passed as the event argument.
            DeviceOnlineStatusChanged?.Invoke(this, IsDeviceOnline);
        }

        /// <summary>
        /// Выбрасывает событие, информирующее о том, что устройство в конфликте
        /// </summary>
        private void RaiseDeviceConflictStatusChanged()
        {
            DeviceConflictStatusChanged?.Invoke(this, IsDeviceConflict);
        }

        /// <summary>
        /// Выбрасывает событие, информирующее о том, что имя поменялось
        /// </summary>
        private void RaiseUserDeviceNameChanged()
        {
            // The argument is always true; handlers read UserDeviceName for the new value.
            UserDeviceNameChanged?.Invoke(this, true);
        }

        /// <summary>
        /// Ленивая инициализация полей IdToCommunication, ComIdToParameter и другого 
        /// </summary>
        private void LazyInitialization()
        {
            // Reassigning these fields drops any earlier caches. Both maps read
            // AllDeviceParameters, so the flat list is built first whichever map is used first.
            _allDeviceParameters = new Lazy<List<Parameter>>(GetAllParameters);
            _idToCommunication = new Lazy<Dictionary<object, IParametersCommunication>>(IdToCommunicationInitilize);
            _comIdToParameter = new Lazy<Dictionary<object, Parameter>>(ComIdToParameter);
        }

        /// <summary>
        /// Возвращает или задает ключ шифрования
        /// </summary>
        public object Key
        {
            get { return _key; }

            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// Есть ли установленный ключ шифрования или нет
        /// </summary>
        public bool IsPasswordProtected
        {
            get
            {
                // Any non-null key counts as protection; its content is not checked here.
                return _key != null;
            }
        }

        /// <summary>
        /// Проверяет пароль
        /// </summary>
        /// <param name="password">Пароль, который надо проверить</param>
        public bool VerifyPassword(string password)
        {
            try
            {
                var cryptoService = new CryptoService();
                // The stored key must be a byte[]; any other type throws InvalidCastException,
                // which the catch turns into false.
                var res = cryptoService.VerifyPassword(password, (byte[])_key);
                // The password is stored on the communication's IPasswordService before the result
                // is returned, whether or not it matched. If getting the service throws, the
                // method returns false.
                DeviceCommunication.GetService<IPasswordService>().CurrentSessionPassword = password;
                return res;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// IsLocked is not serialized, so it reads false after a device is loaded.
        /// </summary>
        [IgnoreDataMember]
        public bool IsLocked { get; set; }

        #region Serialization

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The Lazy fields are marked IgnoreDataMember and no constructor runs during
            // deserialization, so they must be recreated here before any parameter lookup.
            LazyInitialization();
            var devCom = DeviceCommunication;
            // The communication is re-linked only if it has no device yet, unlike the property
            // setter, which always overwrites CurrentDevice.
            if (devCom.CurrentDevice == null)
            {
                devCom.CurrentDevice = this;
            }

            if (string.IsNullOrEmpty(_userDeviceName))
            {
                // The field is written directly, so restoring a missing user name from DeviceName
                // raises no UserDeviceNameChanged event.
                _userDeviceName = DeviceName;
            }

        }
        #endregion Serialization
    }
}
