/*
 * Handles a start-manipulation request. Handle reads the incoming message id, starts the
 * manipulation service on a background task and sends a success reply, built here, that is tied to
 * that id. A message of another type is not ignored; it is replaced by a new
 * StartManipulationMessageDto that carries only its id. Failures are logged, raised through the
 * error callback and answered with an error reply.
 */
using Jalmenex.ConfigurationMaster.Messages.Manipulation;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using System;
using System.Threading.Tasks;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Extensions;
using Jalmenex.ConfigurationMaster.Resources;

namespace Jalmenex.ConfigurationMaster.Services.MessageHandlers
{
    internal class StartManipulationMessageHandler : MessageHandlerBase, IMessageHandler
    {
        private readonly IManipulationService _manipulationService;

        internal StartManipulationMessageHandler(
            IManipulationService manipulationService,
            EventHandler<ConfigurationMasterErrorEventArgs> onError,
            Func<MessageModelBase, Task> sendMessageFunc)
            : base(MessageTypeDto.StartManipulation, onError, sendMessageFunc)
        {
            _manipulationService = manipulationService;
        }

        public void Handle(IDeviceAccessor deviceAccessor, ConfigurationMasterMessageReceivedEventArgs e)
        {
            string methodName = nameof(Handle);
            // The id is read before the cast, so the fallback DTO and every reply use the same
            // request id.
            var messageId = e.ConfigurationMasterInMessageBase.MessageId;


            // If the incoming DTO has another type, a fresh DTO holding just the message id is
            // built and used instead, so the service is still called.
            var startCalibrationMessageDto = e.ConfigurationMasterInMessageBase as Messages.Manipulation.StartManipulationMessageDto 
                                             ?? new StartManipulationMessageDto(messageId);

            Task.Run(async () =>
            {
                try
                {
                    _manipulationService.StartAsync(startCalibrationMessageDto);

                    // The success reply is built here rather than by the service; it carries the
                    // request id, false for the error flag and an empty error text.
                    var writeParametersResult = new BaseResponseMessageModel(
                                            MessageType.BaseResponse,
                                            MessageExtensions.GetNextMessageId(),
                                            messageId,
                                            false,
                                            string.Empty);

                    await _sendMessageFunc.Invoke(writeParametersResult);
                }
                catch (Exception ex)
                {
                    JalmenexLogging.LogErrorException(_type, methodName, string.Empty, ex);

                    await RaiseErrorAsync(ex, messageId);
                }
            });
        }

        /// <summary>
        /// Same order as in the other handlers: the error callback fires first, then the error
        /// reply carrying the exception message is sent.
        /// </summary>
        private async Task RaiseErrorAsync(Exception e, Guid requestId)
        {
            
            var writeParametersResult = new BaseResponseMessageModel(
                                    MessageType.BaseResponse,
                                    MessageExtensions.GetNextMessageId(),
                                    requestId,
                                    isError: true,
                                    errorMessage: e.Message);

            _onError(this, new ConfigurationMasterErrorEventArgs(Errors.Error, e.Message));

            await _sendMessageFunc.Invoke(writeParametersResult);
        }
    }
}
