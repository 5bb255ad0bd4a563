/*
 * Outgoing position message with top and left values, serialized as JSON together with its
 * Position type tag.
 */
namespace Jalmenex.GraphicsUtility.Messages.PositionMessage
{
    public class PositionMessage : ConfigurerMessageBase
    {
        public int Top { get; }

        public int Left { get; }

        public PositionMessage(int top, int left) : base(ConfigurerMessageType.Position)
        {
            Top = top;
            Left = left;
        }
    }
}
