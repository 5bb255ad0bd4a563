/*
 * Writes the parameters requested by an incoming message to the device and pauses the device
 * status service around the write. Handle builds the request DTO, or an empty one for the current
 * device id when the message has another type. It then schedules a background task that stops
 * status polling, writes through the parameter service, forwards that service's reply and restarts
 * polling. On failure, polling is restarted first, then the error is logged and answered through
 * OnErrorAsync.
 */
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Extensions;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Services.MessageHandlers
{
    internal class WriteParametersMessageHandler : MessageHandlerBase, IMessageHandler
    {
        private readonly IParameterService _parameterService;
        private readonly IDeviceStatusService _deviceStatusService;

        public WriteParametersMessageHandler(
            IParameterService parameterService,
            EventHandler<ConfigurationMasterErrorEventArgs> onError,
            Func<MessageModelBase, Task> sendMessageFunc,
            IDeviceStatusService deviceStatusService)
            : base(MessageTypeDto.WriteParameters, onError, sendMessageFunc)
        {
            _deviceStatusService = deviceStatusService;
            _parameterService = parameterService;
        }

        public void Handle(IDeviceAccessor deviceAccessor, ConfigurationMasterMessageReceivedEventArgs messageReceivedEventArgs)
        {
            string methodName = nameof(Handle);

            var messageBaseDto = messageReceivedEventArgs.ConfigurationMasterInMessageBase;

            // A message of another type becomes a request for the accessor's device id with an
            // empty parameter list, the same message id and false as the last argument, so the
            // write still runs, just with no parameters.
            var configureDeviceData = messageBaseDto as WriteParametersMessageDto ??
                        new WriteParametersMessageDto(
                            deviceAccessor.GetDeviceId(),
                            new List<WriteParameterMessageDto>() 
                            { 
                            },
                            messageBaseDto.MessageId,
                            false);

            Task.Run(async () =>
            {
                try
                {
                    // The status service is stopped before the write and restarted on both the
                    // success path and the catch path, including when this stop itself throws.
                    await _deviceStatusService.StopAsync();

                    var writeParametersResult = await _parameterService
                                                    .WriteDeviceParametersAsync(deviceAccessor, configureDeviceData);
                    await _sendMessageFunc.Invoke(writeParametersResult);

                    // Reached only when the write and the reply succeed; if either throws, the
                    // catch below runs and restarts polling.
                    _deviceStatusService.Start();
                }
                catch (Exception ex)
                {
                    // Restarted before logging and replying, so a failure in those steps cannot
                    // leave the status service stopped.
                    _deviceStatusService.Start();

                    // Вывод в лог сообщения об ошибке
                    JalmenexLogging.LogErrorException(_type, methodName, string.Empty, ex);

                    // Вывод сообщения об ошибке
                    var id = messageBaseDto.MessageId;
                    await OnErrorAsync(ex, id);
                }

            });
            // Runs on the calling thread right after the task is scheduled, so the names may print
            // before the write starts or finishes; with the fallback DTO the joined list is empty.
            Console.WriteLine($"Configuration master asks to write configuration to device " +
                $"{string.Join(",", configureDeviceData.Parameters.Select(p => p.Name))}");
        }

        private async Task OnErrorAsync(Exception e, Guid requestId)
        {
            var errorMessage = new BaseResponseMessageModel(
                                    MessageType.BaseResponse,
                                    MessageExtensions.GetNextMessageId(),
                                    requestId,
                                    isError: true,
                                    errorMessage: e.Message);

            _onError(this, new ConfigurationMasterErrorEventArgs(Errors.Error, e.Message));

            await _sendMessageFunc.Invoke(errorMessage);
        }
    }
}
