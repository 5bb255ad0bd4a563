/*
 * Base of the input models; resolvers are chosen by the type tag fixed here at construction.
 */
namespace Jalmenex.GraphicsUtility.Messages.Models
{
    public class GraphicsCommunicationModelBase
    {
        public GraphicsCommunicationModelBase(ConfigurerMessageType type)
        {
            ConfigurerMessageType = type;
        }

        public ConfigurerMessageType ConfigurerMessageType { get; }
    }
}
