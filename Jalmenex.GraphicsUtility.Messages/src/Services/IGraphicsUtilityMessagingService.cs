using Jalmenex.GraphicsUtility.Messages.Models;

namespace Jalmenex.GraphicsUtility.Messages.Services
{
    /// <summary>
    /// Graphics utility messaging service.
    /// </summary>
    public interface IGraphicsUtilityMessagingService
    {
        /// <summary>
        /// Returns chart data in string type.
        /// </summary>
        /// <param name="data">Chart data.</param>
        string GetMessageToGraphics(GraphicsCommunicationModelBase data);
    }
}
