/*
 * Turns any input model into the JSON string sent to the chart, by delegating to the first
 * registered resolver that accepts the model.
 */
using System.Collections.Generic;
using System.Linq;
using Jalmenex.GraphicsUtility.Messages.AddParametersMessage;
using Jalmenex.GraphicsUtility.Messages.CloseChartMessage;
using Jalmenex.GraphicsUtility.Messages.DeleteDeviceMessages;
using Jalmenex.GraphicsUtility.Messages.Exceptions;
using Jalmenex.GraphicsUtility.Messages.Models;
using Jalmenex.GraphicsUtility.Messages.PositionMessage;
using Jalmenex.GraphicsUtility.Messages.UpdateDeviceMessages.UpdateConnection;
using Jalmenex.GraphicsUtility.Messages.UpdateDeviceMessages.UpdateName;
using Jalmenex.GraphicsUtility.Messages.WindowSizeMessages;

namespace Jalmenex.GraphicsUtility.Messages.Services
{
    public class GraphicsUtilityMessagingService : IGraphicsUtilityMessagingService
    {
        /// <summary>
        /// Resolvers are tried in list order. Each shown resolver accepts by type flag alone, so
        /// order matters only if two accept the same type. A new message kind needs its resolver
        /// added here.
        /// </summary>
        private readonly IEnumerable<IConfigurerMessageResolver> messageResolvers = new List<IConfigurerMessageResolver>()
        {
            new WindowSizeMessageResolver(),
            new UpdateDeviceMessageResolver(),
            new DeleteDeviceMessageResolver(),
            new AddParametersMessageResolver(),
            new CloseChartMessageResolver(),
            new PositionMessageResolver(),
            new UpdateDeviceConnectionMessageResolver()
        };

        public string GetMessageToGraphics(GraphicsCommunicationModelBase data)
        {
            // When no resolver accepts the data, GraphicsMessageResolverForDataNotFoundException
            // is thrown with the serialized model in its text.
            IConfigurerMessageResolver resolver = messageResolvers.FirstOrDefault(x => x.IsDataSatisfied(data))
                                                  ?? throw new GraphicsMessageResolverForDataNotFoundException(data);

            return resolver.GetMessage(data);
        }
    }
}
