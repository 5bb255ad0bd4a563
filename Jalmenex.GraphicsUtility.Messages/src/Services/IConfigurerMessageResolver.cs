using Jalmenex.GraphicsUtility.Messages.Models;

namespace Jalmenex.GraphicsUtility.Messages.Services
{
    /// <summary>
    /// Configurer message resolver.
    /// </summary>
    internal interface IConfigurerMessageResolver
    {
        /// <summary>
        /// Determines if resolver need to handle the data.
        /// </summary>
        /// <param name="data">Configurer data.</param>
        /// <returns>true - if resolver must handle the data; otherwise, false.</returns>
        bool IsDataSatisfied(GraphicsCommunicationModelBase data);

        /// <summary>
        /// Returns the serialzied data.
        /// </summary>
        /// <param name="data">Configurer data.</param>
        /// <returns>Serialized data.</returns>
        string GetMessage(GraphicsCommunicationModelBase data);
    }
}
