/*
 * Exchanges messages with a named-pipe server through an IClient. Start stores the handler map and
 * connects. SendMessage drops messages until the ConnectedToServer event sets the flag. Outgoing
 * models are serialized and their response callbacks are kept by message id. Each incoming payload
 * is resolved to a model. If it is a response, its waiting callback runs. Then the handler
 * registered for its type is raised. The Receive* methods push local payloads through that same
 * incoming path.
 */
using System.Collections.Concurrent;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.ConfigurerIntegration.Services.TestData;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.NamedPipe;
using ConfigurationMaster.Services.Extensions;

namespace ConfigurationMaster.ConfigurerIntegration.Services
{
    internal class ConfigurerCommunicationService : ICommunicationService
    {
        private static Timer? _timer;
        private bool _isConnected;

        private const string ChannelName = "fenleLixConfigurationMaster";

        private const string ClassName = nameof(ConfigurerCommunicationService);
        private readonly IInMessageService _inMessageService;
        private readonly IOutMessageService _outMessageService;
        private readonly IClient _client;
        private ListenChannelSettings? _listenChannelSettings;
        private readonly ManipulationTestDataService _manipulationTestDataService;

        /// <summary>
        /// Keyed by outgoing MessageId. An entry leaves when a response with that RequestId is
        /// handled or when sending fails.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Func<MessageModelBase, Task>>
            _awaitingResponseActions = new();

        public ConfigurerCommunicationService(
            IClientProvider clientProvider,
            IInMessageService inMessageService,
            IOutMessageService outMessageService,
            ManipulationTestDataService manipulationTestDataService)
        {
            _isConnected = false;

            _inMessageService = inMessageService;
            _outMessageService = outMessageService;

            // Events are wired here, before Start calls Connect, so no connection or message event
            // is missed.
            _client = clientProvider.CreateClient(ChannelName);
            _client.ClientStarted += ClientStarted;
            _client.ConnectedToServer += ConnectedToServer;

            _client.MessageReceived += MessageReceived;
            _client.Disconnected += Disconnected;

            _manipulationTestDataService = manipulationTestDataService;
        }

        public void Start(ListenChannelSettings listenChannelSettings)
        {
            _listenChannelSettings = listenChannelSettings;
            _client.Connect();
        }

        public async Task SendMessage(
            MessageModelBase outMessageModelBase,
            Func<MessageModelBase, Task> responseAction)
        {
            var methodName = nameof(SendMessage);

            try
            {
                // While disconnected this returns silently, and the callback is never registered
                // or invoked.
                if (!IsConnected())
                    return;

                var messageContent = _outMessageService.GetMessageContent(outMessageModelBase);

                // Registered before Send so a quick reply can find it. TryAdd keeps the existing
                // callback if the same MessageId is sent twice.
                _awaitingResponseActions.TryAdd(outMessageModelBase.MessageId, responseAction);

                await _client.Send(messageContent);
            }
            catch (Exception e)
            {
                e.LogException(ClassName, methodName, outMessageModelBase);
                // The key-value overload removes the entry only if it still holds this callback,
                // so an earlier callback under the same id survives.
                _awaitingResponseActions.TryRemove(
                    new KeyValuePair<Guid, Func<MessageModelBase, Task>>(outMessageModelBase.MessageId, responseAction));
            }
        }

        public void ReceiveTestDevice()
        {
            // Reads a device parameter JSON file under the application base directory and
            // dispatches it as if it came from the pipe. ReadAllText throws if the file is absent.
            var e =
                new NamedPipeMessageReceivedEventArgs(
                    File.ReadAllText(
                        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceFiles", "MELLELIX360",
                            "BRIDATRA-24.01_parameters.json")));

            MessageReceived(this, e);
        }

        public void ReceiveTestManipulationData(List<ParameterMessageModel> sourceParameters)
        {
            var e =
                new NamedPipeMessageReceivedEventArgs(
                    _manipulationTestDataService.GetTestManipulationDataMessageContent(sourceParameters));

            MessageReceived(this, e);
        }

        public void ReceiveTestDeviceStatus()
        {
            // The surrounding line breaks are harmless because InMessageService trims the text
            // before resolving.
            const string message =
                "\r\n{\r\n  \"MessageType\": 5,\r\n  \"MessageId\": \"84c00b6e-d19f-4021-ab6c-4ced8a700e57\",\r\n  \"DeviceId\": \"d3aae2f1-ef8c-44da-8ee3-cb7506d3e7b4\",\r\n  \"DeviceName\": \"\\u041F\\u0411\\u042010\\u0410-\\u0410.RS.ETH.\\u0410\\u041E\",\r\n  \"DeviceStatus\": 0,\r\n  \"ErrorMessage\": \"\"\r\n}\r\n";

            var e = new NamedPipeMessageReceivedEventArgs(message);
            MessageReceived(this, e);
        }

        public bool IsConnected()
        {
            return _isConnected;
        }

        public event EventHandler? OnDisconnected;

        private void MessageReceived(object? sender, NamedPipeMessageReceivedEventArgs e)
        {
            // Throws when no resolver accepts the text, and the exception propagates to whoever
            // raised the event.
            var inMessageDto = _inMessageService.ResolveMessage(e);
            var inMessageHandler = GetHandler(inMessageDto.MessageType);

            if (inMessageDto is BaseResponseMessageModel inResponseMessageDto)
            {
                var requestId = inResponseMessageDto.RequestId;
                // A response with no waiting callback still reaches the type handler below.
                var action = this.GetAwaitingAction(requestId);

                try
                {
                    // The returned Task is not awaited. If Invoke throws, the entry is kept and
                    // the exception is rethrown, so the type handler is skipped.
                    action?.Invoke(inMessageDto);
                    _awaitingResponseActions.TryRemove(requestId, out _);
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception);
                    throw;
                }
            }

            // Runs for every resolved message, responses included, after any callback. Nothing is
            // raised before Start or when no handler is registered for the type.
            inMessageHandler?.Invoke(this, inMessageDto);
        }

        private Func<MessageModelBase, Task>? GetAwaitingAction(Guid requestId)
        {
            _awaitingResponseActions.TryGetValue(requestId, out var action);
            return action;
        }

        private EventHandler<MessageModelBase>? GetHandler(MessageType inMessageType)
        {
            if (_listenChannelSettings == null)
                return null;

            _listenChannelSettings.Handlers.TryGetValue(inMessageType, out var handler);

            return handler;
        }

        private void ConnectedToServer(object? sender, EventArgs e)
        {
            _isConnected = true;
            Console.WriteLine("Connected to server.");
        }

        private void ClientStarted(object? sender, EventArgs e)
        {
            Console.WriteLine("ClientStarted.");
        }

        private void Disconnected(object? sender, EventArgs e)
        {
            // Clearing the flag makes SendMessage return early. Nothing in this class reconnects.
            _isConnected = false;
            Console.WriteLine("Disconnected from server.");

            OnDisconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
