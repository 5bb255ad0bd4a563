/*
 * Converts Position-typed data into JSON. The type flag alone selects this resolver, and the
 * coordinates are then copied into a PositionMessage.
 */
using Newtonsoft.Json;
using Jalmenex.GraphicsUtility.Messages.Models;
using Jalmenex.GraphicsUtility.Messages.Services;

namespace Jalmenex.GraphicsUtility.Messages.PositionMessage
{
    public class PositionMessageResolver : IConfigurerMessageResolver
    {
        public string GetMessage(GraphicsCommunicationModelBase data)
        {
            // When the flag says Position but the object is of another class, only the type tag is
            // serialized.
            if (data is not PositionModel positionModel)
            {
                return JsonConvert.SerializeObject(new ConfigurerMessageBase(data.ConfigurerMessageType));
            }

            PositionMessage positionMessage = new(positionModel.Top, positionModel.Left);

            return JsonConvert.SerializeObject(positionMessage);
        }

        public bool IsDataSatisfied(GraphicsCommunicationModelBase data) => data.ConfigurerMessageType == ConfigurerMessageType.Position;
    }
}
