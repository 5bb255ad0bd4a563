/*
 * Input model with a top and a left coordinate, always flagged Position; PositionMessageResolver
 * copies both unchanged.
 */
namespace Jalmenex.GraphicsUtility.Messages.Models
{
    public class PositionModel : GraphicsCommunicationModelBase
    {
        public PositionModel(
            int top,
            int left) : base(ConfigurerMessageType.Position)
        {
            Top = top;
            Left = left;
        }

        public int Top { get; }

        public int Left { get; }
    }
}
