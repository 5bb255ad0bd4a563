/*
 * Handles a start-calibration request by passing it to the calibration service on a background
 * task and forwarding the reply model the service returns to the sender. Handle returns as soon as
 * the task is scheduled. A failure in the service or in the send is logged, reported through the
 * error callback and answered by OnErrorAsync with an error reply tied to the request id.
 */
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Extensions;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.StartCalibration;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using Jalmenex.ConfigurationMaster.Resources;
using System;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Services.MessageHandlers
{
    internal class StartCalibrationMessageHandler : MessageHandlerBase, IMessageHandler
    {
        private readonly ICalibrationService _calibrationService;

        public StartCalibrationMessageHandler(
            ICalibrationService calibrationService,
            EventHandler<ConfigurationMasterErrorEventArgs> onError,
            Func<MessageModelBase, Task> sendMessageFunc)
            : base (MessageTypeDto.StartCalibration, onError, sendMessageFunc)
        {
            _calibrationService = calibrationService;
        }

        public void Handle(IDeviceAccessor deviceAccessor, ConfigurationMasterMessageReceivedEventArgs messageReceivedEventArgs)
        {
            string methodName = nameof(Handle);
            var data = messageReceivedEventArgs.ConfigurationMasterInMessageBase;

            // A message with any other DTO type returns at once and gets no reply.
            if (data is not StartCalibrationMessageDto startCalibrationMessageDto)
            {
                return;
            }

            Task.Run(async () =>
            {
                try
                {
                    // The service builds the whole success reply; this handler adds no response of
                    // its own.
                    var writeParametersResult = await _calibrationService.StartAsync(startCalibrationMessageDto);

                    await _sendMessageFunc.Invoke(writeParametersResult);
                }
                catch (Exception e)
                {
                    // Вывод в лог сообщения об ошибке
                    JalmenexLogging.LogErrorException(_type, methodName, string.Empty, e);

                    // Вывод сообщения об ошибке
                    var id = startCalibrationMessageDto.MessageId;

                    await OnErrorAsync(e, id);
                }
            });
        }

        /// <summary>
        /// The error callback is raised before the reply is sent, so listeners see the error even
        /// if the send then throws.
        /// </summary>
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
