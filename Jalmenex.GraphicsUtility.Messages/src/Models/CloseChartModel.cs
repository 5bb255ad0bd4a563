/*
 * Input model for closing the chart; confirmation defaults to not required, and the type flag is
 * always CloseChart.
 */
namespace Jalmenex.GraphicsUtility.Messages.Models
{
    public class CloseChartModel : GraphicsCommunicationModelBase
    {
        public bool ConfirmationRequired { get; }

        public CloseChartModel(
            bool confirmationRequired = false) : base(ConfigurerMessageType.CloseChart)
        {
            ConfirmationRequired = confirmationRequired;
        }
    }
}
