/*
 * Connects the host to an external configuration master executable over a named-pipe channel and
 * routes messages both ways. Start opens the channel, and the pipe callbacks set _serverStarted
 * and _clientConnected, which gate pushing device status. ConfigureDeviceAsync either sends the
 * device model to an already running process or queues it in _initialData and launches the
 * executable, and the queue is flushed when the client connects. Incoming text is parsed by the
 * in-messaging service and passed to the first handler that claims its message type. Disconnect
 * clears state and stops the status, calibration and manipulation services, which all share one
 * device accessor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using Jalmenex.Common.Tools.Extensions;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using Jalmenex.ConfigurationMaster.Resources;
using Jalmenex.ConfigurationMaster.Services.MessageHandlers;
using Jalmenex.GraphicsUtility.Messages.Services;
using Jalmenex.NamedPipe;
using Jalmenex.NamedPipe.Models;
using Jalmenex.NamedPipe.Models.EventArgs;
using System.Runtime.InteropServices;

namespace Jalmenex.ConfigurationMaster.Services
{
    public class ConfigurationMasterCommunicationService : IConfigurationMasterCommunicationService
    {
        private const string _channelName = "fenleLixConfigurationMaster";
        private readonly INamedPipeMessagingService _namedPipeMessagingService;
        private readonly Type _className = typeof(ConfigurationMasterCommunicationService);
        private readonly IConfigurationMasterOutMessagingService _configurationMasterOutMessagingService = new ConfigurationMasterOutMessagingService();
        private readonly IConfigurationMasterInMessagingService _configurationMasterInMessageService = new ConfigurationMasterInMessagingService();
        private readonly IDeviceStatusService _deviceStatusService;
        private bool _clientConnected;
        private bool _serverStarted;
        /// <summary>
        /// Holds messages for a process that is being launched. It is cleared before each launch,
        /// after a successful flush in ClientConnected, and on disconnect.
        /// </summary>
        private readonly List<MessageModelBase> _initialData = new();
        private readonly EventHandler<System.EventArgs> _onConfigurationMasterStarted;
        private readonly EventHandler<System.EventArgs> _onConfigurationMasterClosed;

        private readonly IDeviceAccessor _deviceAccessor = new DeviceAccessor();
        private readonly IGraphicsUtilityCommunicationService _graphicsUtilityCommunicationService;
        private readonly IParameterService _parameterService = new ParameterService();
        private readonly EventHandler<ConfigurationMasterErrorEventArgs> _onError;
        private readonly ICalibrationService _calibrationService;
        private readonly IManipulationService _manipulationService;
        private readonly IEnumerable<IMessageHandler> _messageHandlers;

        public ConfigurationMasterCommunicationService(
            INamedPipeMessagingService namedPipeMessagingService,
            EventHandler<System.EventArgs> onConfigurationMasterStarted,
            EventHandler<System.EventArgs> onConfigurationMasterClosed,
            EventHandler<ConfigurationMasterErrorEventArgs> onError,
            IGraphicsUtilityCommunicationService graphicsUtilityCommunicationService)
        {
            // The status service receives OnDeviceStatusAsync as its callback. Calibration and
            // manipulation share the same status service and accessor, so their periodic-parameter
            // changes affect the same status stream.
            _deviceStatusService = new DeviceStatusService(OnDeviceStatusAsync, _deviceAccessor);
            _calibrationService = new CalibrationService(_deviceStatusService, _deviceAccessor);
            _manipulationService = new ManipulationService(_deviceStatusService, _deviceAccessor);
            _onConfigurationMasterClosed = onConfigurationMasterClosed;
            _onConfigurationMasterStarted = onConfigurationMasterStarted;
            _onError = onError;
            _namedPipeMessagingService = namedPipeMessagingService;
            _graphicsUtilityCommunicationService = graphicsUtilityCommunicationService;

            // Searched with FirstOrDefault in MessageReceived, so if two handlers claim one
            // message type, only the earlier one runs.
            _messageHandlers = new List<IMessageHandler>
            {
                new WriteParametersMessageHandler(_parameterService, onError, SendMessage, _deviceStatusService),
                new OpenChartMessageHandler(graphicsUtilityCommunicationService, onError, SendMessage),
                new StartCalibrationMessageHandler(_calibrationService, onError, SendMessage),
                new StopCalibrationMessageHandler(_calibrationService, onError, SendMessage),
                new StartManipulationMessageHandler(_manipulationService, onError, SendMessage),
                new StopManipulationMessageHandler(_manipulationService, onError, SendMessage)
            };
        }

        private async void OnDeviceStatusAsync(object? sender, DeviceDataEventArgs eventArgs)
        {
            // Nothing is sent until the channel is up and a client has finished connecting.
            // Because _clientConnected is set only after the queued messages are flushed, status
            // updates cannot reach the master before its initial configure message.
            if (!_clientConnected || !_serverStarted) return;
            try
            {
                var deviceStatusModel = eventArgs.DeviceStatusModel;
                string message = _configurationMasterOutMessagingService.GetMessageToConfigurationMaster(deviceStatusModel);
                await _namedPipeMessagingService.SendMessage(new MessageToChannel(_channelName, message));
                Console.WriteLine($"Device status is {eventArgs.DeviceStatusModel.DeviceStatus}");
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(_className, nameof(OnDeviceStatusAsync), "Error while sending device status", ex);
                var args = new ConfigurationMasterErrorEventArgs("Ошибка", ex.Message);
                _onError.Invoke(this, args);
                // Any failure while sending a status update halts status polling after the error
                // is reported.
                _deviceStatusService.Stop();
            }
        }

        public async Task ConfigureDeviceAsync(ConfigureDeviceModel configureDeviceModel)
        {
            // The device is set before anything else so that status polling and later handlers
            // already see it.
            _deviceAccessor.SetDevice(configureDeviceModel.Device);
            try
            {
                // Polling starts on both paths, and the catch block below stops it again if
                // anything throws.
                _deviceStatusService.Start();
                var exeFile = GetExecutableFilePath();
                // If the executable is already running, the model is sent straight away and its
                // window is activated. The started event is raised here because no new connection
                // will occur to raise it.
                if (exeFile.IsProcessRunning())
                {
                    await SendMessage(configureDeviceModel);
                    exeFile.ActivateProcess();
                    _onConfigurationMasterStarted.Invoke(this, System.EventArgs.Empty);
                    return;
                }
                // On the launch path the model waits in _initialData until the new process
                // connects. Clearing first means only the latest configure request is delivered.
                _initialData.Clear();
                _initialData.Add(configureDeviceModel);

                RunConfigurationMaster();
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(_className, nameof(ConfigureDeviceAsync), "Error while openning channel fenleLixConfigurationMaster", ex);
                var args = new ConfigurationMasterErrorEventArgs("Ошибка", ex.Message);
                _onError.Invoke(this, args);
                _deviceStatusService.Stop();
            }
        }

        public void Start()
        {
            try
            {
                // The four pipe callbacks are wired here. A failure to open the channel is only
                // logged and is not reported through _onError.
                var settings = new OpenChannelSettings(_channelName,
                                                       ServerStarted!,
                                                       ClientConnected!,
                                                       MessageReceived!,
                                                       Disconnected!);
                _namedPipeMessagingService.OpenChannel(settings);
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(_className, nameof(Start), "Error while openning channel fenleLixConfigurationMaster", ex);
            }
        }

        public bool IsChannelOpen()
        {
            return _serverStarted;
        }

        public bool IsConnected()
        {
            return  _clientConnected;
        }

        /// <summary>
        /// Checks run in order: the settings flag, then the executable's presence, then the OS, and
        /// any failing check returns false.
        /// </summary>
        public bool IsEnabled()
        {
            if (!GetSettings().ConfigurationMasterEnabled)
            {
                return false;
            }
            if (!IsExecutableFileExist())
            {
                return false;
            }
            return IsAllowedOS();
        }

        private static void RunConfigurationMaster()
        {
            var executablePath = GetExecutableFilePath();
            // A missing executable is skipped silently, so ConfigureDeviceAsync neither reports an
            // error nor launches anything in that case.
            if (!IsFileExist(executablePath)) return;

            executablePath.ExecuteProcess();
        }

        /// <summary>
        /// Errors are logged and raised through _onError but not rethrown, so callers such as the
        /// initial-data flush continue after a failed send.
        /// </summary>
        public async Task SendMessage(MessageModelBase data)
        {
            try
            {
                string message = _configurationMasterOutMessagingService.GetMessageToConfigurationMaster(data);
                JalmenexLogging.LogInfoMessage(_className, nameof(SendMessage), "about to send data to master " + message, string.Empty);
                var messageToChannel = new MessageToChannel(_channelName, message);
                await _namedPipeMessagingService.SendMessage(messageToChannel);
                JalmenexLogging.LogInfoMessage(_className, nameof(SendMessage), "data sent to master " + message, string.Empty);
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(_className, nameof(SendMessage), "Error while sending message fenleLixConfigurationMaster", ex);
                var args = new ConfigurationMasterErrorEventArgs(Errors.Error, ex.Message);
                _onError.Invoke(this, args);
            }
        }

        private static bool IsAllowedOS()
        {
            HashSet<string> allowedOs = new();
            allowedOs.Add("windows 10");
            allowedOs.Add("windows 11");

            // The description is lowercased and matched by substring. For example, "Microsoft
            // Windows 10.0.19045" becomes "microsoft windows 10.0.19045", which contains "windows
            // 10", so the check returns true.
            var currentOsDescription = RuntimeInformation.OSDescription.Trim().ToLower();

            return allowedOs.Any(s => currentOsDescription.Contains(s.Trim().ToLower()));
        }
        private static bool IsExecutableFileExist()
        {
            return IsFileExist(GetExecutableFilePath());
        }

        private static bool IsFileExist(string fileName)
        {
            return File.Exists(fileName);
        }

        private static string GetExecutableFilePath()
        {
            var settings = GetSettings();
            // The settings path is resolved against the application base directory. With the
            // default setting this yields the executable inside a configurationMaster subfolder
            // there.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings.ExecutablePath);
        }

        private void ServerStarted(object sender, System.EventArgs e)
        {
            string ts = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            Console.WriteLine("Server started.");
            _serverStarted = true;
            JalmenexLogging.LogInfoMessage(_className, nameof(ServerStarted), "Channel started fenleLixConfigurationMaster", ts);
        }

        private async void ClientConnected(object sender, System.EventArgs e)
        {
            try
            {
                string ts = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                Console.WriteLine("Client connected.");
                JalmenexLogging.LogInfoMessage(_className, nameof(ClientConnected), "Client connected to channel fenleLixConfigurationMaster", ts);

                // Sends queued messages in order, one awaited send at a time, before the
                // connection is marked ready.
                foreach (var message in _initialData)
                {
                    await SendMessage(message);
                }
                // The started event fires here only when a configure request was queued, which is
                // the launch path. An already running process had the event raised in
                // ConfigureDeviceAsync.
                if (_initialData.Any(x => x.MessageType == MessageType.ConfigureDevice)) {
                    _onConfigurationMasterStarted.Invoke(this, System.EventArgs.Empty);
                }
                
                _initialData.Clear();
                // If anything above throws, this line is skipped and _initialData is left intact,
                // so status updates stay blocked for this connection.
                _clientConnected = true;
            }
            catch (Exception ex)
            {
                var args = new ConfigurationMasterErrorEventArgs(Errors.Error, ex.Message);
                _onError.Invoke(this, args);
                return;
            }
        }

        private void MessageReceived(object sender, MessageReceivedEventArgs messageReceivedEventArgse)
        {
            try
            {
                Console.WriteLine("Message received. " + messageReceivedEventArgse.Message);
                // A null message becomes an empty string. GetMessage throws when no resolver
                // accepts the text, and that error is logged and raised through _onError below.
                var message = messageReceivedEventArgse.Message?.Trim() ?? string.Empty;
                var messageModel = _configurationMasterInMessageService.GetMessage(message);
                var handler = _messageHandlers.FirstOrDefault(x => x.IsForMessageType(messageModel.MessageType));
                var args = new ConfigurationMasterMessageReceivedEventArgs(messageModel);
                // A message whose type no handler claims is dropped without error. The handler
                // receives the shared device accessor.
                handler?.Handle(_deviceAccessor, args);
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(_className, nameof(MessageReceived), "Message received but error", ex);
                _onError.Invoke(this, new ConfigurationMasterErrorEventArgs(Errors.Error, ex.Message));
                return;
            }
        }

        /// <summary>
        /// Resets connection state and discards pending initial data. It raises the closed event
        /// and then stops polling and any calibration or manipulation periodic parameters.
        /// </summary>
        private void Disconnected(object sender, System.EventArgs e)
        {
            Console.WriteLine("Client disconnected.");
            _clientConnected = false;
            _initialData.Clear();
            _onConfigurationMasterClosed.Invoke(this, System.EventArgs.Empty);
            _deviceStatusService.Stop();
            _calibrationService.Stop();
            _manipulationService.Stop();
        }

        private static Settings GetSettings()
        {
            return Settings.Default;
        }
    }
}
