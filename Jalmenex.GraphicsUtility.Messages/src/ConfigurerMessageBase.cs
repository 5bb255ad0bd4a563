/*
 * Base of the outgoing messages; its type tag is set at construction and never changes.
 */
namespace Jalmenex.GraphicsUtility.Messages
{
    public class ConfigurerMessageBase
    {
        public ConfigurerMessageBase(ConfigurerMessageType type)
        {
            ConfigurerMessageType = type;
        }

        public ConfigurerMessageType ConfigurerMessageType { get; }
    }
}
