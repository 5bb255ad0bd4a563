/*
 * Handles a stop-calibration request by passing it to the calibration service on a background task
 * and forwarding the reply model the service returns. Only a
 * Messages.Calibration.StopCalibrationMessageDto is handled; anything else returns with no reply.
 * When the service or the send throws, the error is logged, raised through the error callback and
 * answered with an error reply tied to the request id.
 */
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Extensions;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using Jalmenex.ConfigurationMaster.Resources;
using System;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Services.MessageHandlers
{
    internal class StopCalibrationMessageHandler : MessageHandlerBase, IMessageHandler
    {
        private readonly ICalibrationService _calibrationService;

        public StopCalibrationMessageHandler(
            ICalibrationService calibrationService,
            EventHandler<ConfigurationMasterErrorEventArgs> onError,
            Func<MessageModelBase, Task> sendMessageFunc)
            : base(MessageTypeDto.StopCalibration, onError, sendMessageFunc)
        {
            _calibrationService = calibrationService;
        }

        public void Handle(IDeviceAccessor deviceAccessor, ConfigurationMasterMessageReceivedEventArgs messageReceivedEventArgs)
        {
            string methodName = nameof(Handle);

            var data = messageReceivedEventArgs.ConfigurationMasterInMessageBase;

            // The type is matched by its full namespace path, so a DTO with the same name in
            // another namespace does not match.
            if (data is not Messages.Calibration.StopCalibrationMessageDto stopMessageDto)
            {
                return;
            }

            Task.Run(async () =>
            {
                try
                {
                    // The success reply comes entirely from StopAsync; nothing is added here.
                    var writeParametersResult = await _calibrationService.StopAsync(stopMessageDto);

                    await _sendMessageFunc.Invoke(writeParametersResult);
                }
                catch (Exception e)
                {
                    // Вывод в лог сообщения об ошибке
                    JalmenexLogging.LogErrorException(_type, methodName, string.Empty, e);

                    // Вывод сообщения об ошибке
                    var id = stopMessageDto.MessageId;

                    await RaiseErrorAsync(e, id);
                }
            });
        }

        /// <summary>
        /// The error reply carries the exception message, and the callback fires before the reply
        /// is sent.
        /// </summary>
        private async Task RaiseErrorAsync(Exception e, Guid requestId)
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
