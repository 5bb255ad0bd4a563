/*
 * Handles a stop-manipulation request. On a background task it calls the manipulation service's
 * synchronous Stop and then sends a success reply, built here, for the incoming message id. A
 * message of another type is replaced by a new StopManipulationMessageDto that carries only that
 * id, so Stop is still called. Any exception from Stop or the send is logged, raised through the
 * error callback and answered with an error reply.
 */
using Jalmenex.ConfigurationMaster.Messages.Manipulation;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using System;
using System.Threading.Tasks;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Resources;

namespace Jalmenex.ConfigurationMaster.Services.MessageHandlers
{
    internal class StopManipulationMessageHandler : MessageHandlerBase, IMessageHandler
    {
        private readonly IManipulationService _manipulationService;

        public StopManipulationMessageHandler(
            IManipulationService manipulationService,
            EventHandler<ConfigurationMasterErrorEventArgs> onError,
            Func<MessageModelBase, Task> sendMessageFunc)
            : base(MessageTypeDto.StopManipulation, onError, sendMessageFunc)
        {
            _manipulationService = manipulationService;
        }

        public void Handle(IDeviceAccessor deviceAccessor, ConfigurationMasterMessageReceivedEventArgs e)
        {
            string methodName = nameof(Handle);

            // The id is taken from the base DTO so it is known whatever the concrete type is; the
            // fallback DTO and every reply both use it.
            var messageId = e.ConfigurationMasterInMessageBase.MessageId;

            var stopManipulationMessageDto = e.ConfigurationMasterInMessageBase as StopManipulationMessageDto ?? new StopManipulationMessageDto(messageId);
            
            Task.Run(async () =>
            {
                try
                {
                    // Stop runs synchronously inside the task, so the success reply is sent only
                    // after it returns without throwing.
                    _manipulationService.Stop(stopManipulationMessageDto);

                    var writeParametersResult = new BaseResponseMessageModel(
                                            MessageType.BaseResponse,
                                            Extensions.MessageExtensions.GetNextMessageId(),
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
        /// Builds the error reply from the exception message and the request id, raises the error
        /// callback, then awaits the send.
        /// </summary>
        private async Task RaiseErrorAsync(Exception e, Guid requestId)
        {
            var writeParametersResult = new BaseResponseMessageModel(
                                    MessageType.BaseResponse,
                                    Extensions.MessageExtensions.GetNextMessageId(),
                                    requestId,
                                    isError: true,
                                    errorMessage: e.Message);

            _onError(this, new ConfigurationMasterErrorEventArgs(Errors.Error, e.Message));

            await _sendMessageFunc.Invoke(writeParametersResult);
        }
    }
}
