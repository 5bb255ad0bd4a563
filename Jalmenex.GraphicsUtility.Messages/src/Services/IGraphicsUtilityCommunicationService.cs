using System.Threading.Tasks;

namespace Jalmenex.GraphicsUtility.Messages.Services
{
    /// <summary>
    /// Graphics utility communication service.
    /// </summary>
    public interface IGraphicsUtilityCommunicationService
    {
        /// <summary>
        /// Starts services.
        /// </summary>
        void Start();

        /// <summary>
        /// Determines if service is started.
        /// </summary>
        /// <returns>true - if service is started; otherwise, false.</returns>
        bool IsStarted();

        /// <summary>
        /// Determines if chart is connected.
        /// </summary>
        /// <returns>true - if chart is connected; otherwise, false.</returns>
        bool IsConnected();

        /// <summary>
        /// Determines if service is enabled.
        /// </summary>
        /// <returns>true - if enabled; otherwise, false.</returns>
        bool IsEnabled();

        /// <summary>
        /// Opens chart.
        /// </summary>
        /// <returns>true - if successfuly opened; otherwise, false.</returns>
        bool OpenChart();

        /// <summary>
        /// Opens chart.
        /// </summary>
        /// <param name="initialMessage">Initial message for opening a chart.</param>
        /// <returns>true - if successfuly opened; otherwise, false.</returns>
        bool OpenChart(Models.GraphicsCommunicationModelBase initialMessage);

        /// <summary>
        /// Sends chart data.
        /// </summary>
        /// <param name="data">Data to send.</param>
        Task SendMessage(Models.GraphicsCommunicationModelBase data);
    }
}
