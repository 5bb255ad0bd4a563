/*
 * Raised when no resolver accepts the data. The message embeds the whole model serialized to JSON,
 * so its text grows with the payload.
 */
using Newtonsoft.Json;
using Jalmenex.GraphicsUtility.Messages.Models;

namespace Jalmenex.GraphicsUtility.Messages.Exceptions
{
    internal class GraphicsMessageResolverForDataNotFoundException : GraphicsUtilityExceptionBase
    {
        internal GraphicsMessageResolverForDataNotFoundException(GraphicsCommunicationModelBase data) :
            base($"Service for {JsonConvert.SerializeObject(data)} not found")
        {
        }
    }
}
