/*
 * Answers an open-chart request by handing the requested parameters of the current device to the
 * graphics utility service and then replying to the sender. Handle selects the matching parameters
 * synchronously. A background task then either sends them over an existing connection or asks the
 * service to open a chart, and afterwards sends a success reply tied to the request's MessageId.
 * Errors inside the task are logged, raised through the error callback and answered with an error
 * reply by RaiseErrorAsync.
 */
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using Jalmenex.ConfigurationMaster.Resources;
using Jalmenex.GraphicsUtility.Messages.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Services.MessageHandlers
{
    internal class OpenChartMessageHandler : MessageHandlerBase, IMessageHandler
    {
        private readonly IGraphicsUtilityCommunicationService _graphicsUtilityCommunicationService;

        internal OpenChartMessageHandler(
            IGraphicsUtilityCommunicationService graphicsUtilityCommunicationService,
            EventHandler<ConfigurationMasterErrorEventArgs> onError,
            Func<MessageModelBase, Task> sendMessageFunc)
            : base(MessageTypeDto.OpenChart, onError, sendMessageFunc)
        {
            _graphicsUtilityCommunicationService = graphicsUtilityCommunicationService;
            _sendMessageFunc = sendMessageFunc;
        }

        /// <summary>
        /// Returns at once; the chart work and the reply run on a background task, so the caller
        /// gets no result and sees no exceptions. A failure there is logged and answered with an
        /// error reply.
        /// </summary>
        public void Handle(IDeviceAccessor deviceAccessor, ConfigurationMasterMessageReceivedEventArgs messageReceivedEventArgs)
        {
            string methodName = nameof(Handle);
            MessageBaseDto data = messageReceivedEventArgs.ConfigurationMasterInMessageBase;

            // A message with any other DTO type gets no reply at all.
            if (data is not OpenChartMessageDto chartData)
            {
                return;
            }

            var device = deviceAccessor.GetDevice();
            // Keeps device parameters whose Id appears in ParameterIds, in the device's own order,
            // and drops ids with no match; requesting ids {3, 7} from a device that holds only 3
            // yields one parameter.
            var parameters = device!.AllDeviceParameters.Where(x => chartData.ParameterIds.Contains(x.Id))
                .Select(p => p)
                .ToList() ?? new List<Configurer.CommonObjects.ConfigurationClasses.Parameter>();

            var messageToChart = new GraphicsUtility.Messages.Models.AddParametersModel(device, parameters);

            Task.Run(async () =>
            {
                try
                {
                    // A live connection takes priority and the model is sent over it. Otherwise
                    // OpenChart is used if the service is started. If neither holds, nothing goes
                    // to the chart, but the success reply below is still sent.
                    if (_graphicsUtilityCommunicationService.IsConnected())
                    {
                        await _graphicsUtilityCommunicationService.SendMessage(messageToChart);
                    }
                    else if (_graphicsUtilityCommunicationService.IsStarted())
                    {
                        _graphicsUtilityCommunicationService.OpenChart(messageToChart);
                    }

                    // The reply pairs a new id from GetNextMessageId with the request's MessageId,
                    // with false for the error flag and an empty message text.
                    var chartIsOpenedMessage = new BaseResponseMessageModel(
                                            MessageType.BaseResponse,
                                            Extensions.MessageExtensions.GetNextMessageId(),
                                            chartData.MessageId,
                                            false,
                                            string.Empty);

                    await _sendMessageFunc.Invoke(chartIsOpenedMessage);
                }
                catch (Exception ex)
                {
                    JalmenexLogging.LogErrorException(_type, methodName, string.Empty, ex);

                    await RaiseErrorAsync(ex, chartData.MessageId);
                }
            });
        }

        /// <summary>
        /// Builds an error reply from the exception message and the request id, raises the error
        /// callback with this handler as sender, then awaits sending the reply, so the callback
        /// fires before the send.
        /// </summary>
        private async Task RaiseErrorAsync(Exception e, Guid requestId)
        {
            var errorResponse = new BaseResponseMessageModel(
                                    MessageType.BaseResponse,
                                    Extensions.MessageExtensions.GetNextMessageId(),
                                    requestId,
                                    isError: true,
                                    errorMessage: e.Message);

            _onError(this, new ConfigurationMasterErrorEventArgs(Errors.Error, e.Message));

            await _sendMessageFunc.Invoke(errorResponse);
        }
    }
}
