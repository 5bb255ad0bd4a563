using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using Jalmenex.GraphicsUtility.Messages.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Services.MessageHandlers
{
    /// <summary>
    /// Opens or updates a chart of the requested device parameters and then confirms the request to
    /// the assistant.
    /// </summary>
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
        /// gets no result and sees no exceptions.
        /// </summary>
        public void Handle(IDeviceAccessor deviceAccessor, ConfigurationMasterMessageReceivedEventArgs messageReceivedEventArgs)
        {
            MessageBaseDto data = messageReceivedEventArgs.ConfigurationMasterInMessageBase;

            // Anything other than an open-chart message is ignored and gets no reply.
            if (data is not OpenChartMessageDto chartData)
            {
                return;
            }

            var device = deviceAccessor.GetDevice();
            // Only parameters whose ids appear in the request are charted; ids with no matching
            // parameter are dropped without notice.
            var parameters = device!.AllDeviceParameters.Where(x => chartData.ParameterIds.Contains(x.Id))
                .Select(p => p)
                .ToList() ?? new List<Configurer.CommonObjects.ConfigurationClasses.Parameter>();

            var messageToChart = new GraphicsUtility.Messages.Models.AddParametersModel(device, parameters);

            // If the chart channel is neither connected nor started, nothing is sent, yet the
            // success reply below still goes out.
            Task.Run(async () =>
            {
                // A connected chart process receives the parameters as a message; otherwise one
                // that has started is asked to open the chart directly.
                if (_graphicsUtilityCommunicationService.IsConnected())
                {
                    await _graphicsUtilityCommunicationService.SendMessage(messageToChart);
                }
                else if (_graphicsUtilityCommunicationService.IsStarted())
                {
                    _graphicsUtilityCommunicationService.OpenChart(messageToChart);
                }

                // The reply quotes the request's id so that the assistant can match it to its
                // request.
                var chartIsOpenedMessage = new BaseResponseMessageModel(
                                        MessageType.BaseResponse,
                                        Extensions.MessageExtensions.GetNextMessageId(),
                                        chartData.MessageId,
                                        false,
                                        string.Empty);

                await _sendMessageFunc.Invoke(chartIsOpenedMessage);
            });
        }
    }
}
