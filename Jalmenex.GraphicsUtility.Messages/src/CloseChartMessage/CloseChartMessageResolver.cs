/*
 * The messaging service picks this resolver for CloseChart-typed data. It accepts data by the type
 * flag alone and then turns the data into JSON.
 */
using Newtonsoft.Json;
using Jalmenex.GraphicsUtility.Messages.Models;
using Jalmenex.GraphicsUtility.Messages.Services;

namespace Jalmenex.GraphicsUtility.Messages.CloseChartMessage
{
    public class CloseChartMessageResolver : IConfigurerMessageResolver
    {
        public string GetMessage(GraphicsCommunicationModelBase data)
        {
            // A model flagged CloseChart but of another class still yields JSON that holds only
            // the message type.
            if (data is not CloseChartModel closeChartModel)
            {
                return JsonConvert.SerializeObject(new ConfigurerMessageBase(data.ConfigurerMessageType));
            }

            CloseChartMessage closeChartMessage = new CloseChartMessage(closeChartModel.ConfirmationRequired);
            return JsonConvert.SerializeObject(closeChartModel);
        }

        public bool IsDataSatisfied(GraphicsCommunicationModelBase data) => data.ConfigurerMessageType == ConfigurerMessageType.CloseChart;
    }
}
