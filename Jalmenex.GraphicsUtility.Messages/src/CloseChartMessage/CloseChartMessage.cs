/*
 * Close-chart message whose only payload is a flag, false by default, that says whether the close
 * needs confirmation.
 */
namespace Jalmenex.GraphicsUtility.Messages.CloseChartMessage
{
    public class CloseChartMessage : ConfigurerMessageBase
    {
        public bool ConfirmationRequired { get; }

        public CloseChartMessage(bool confirmationRequired = false) : base(ConfigurerMessageType.CloseChart)
        {
            ConfirmationRequired = confirmationRequired;
        }
    }
}
