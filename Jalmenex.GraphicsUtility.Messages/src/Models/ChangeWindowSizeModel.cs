/*
 * Input model holding window size, position, an integer state and a flag for leaving full screen;
 * it is always flagged WindowSize.
 */
namespace Jalmenex.GraphicsUtility.Messages.Models
{
    public class ChangeWindowSizeModel : GraphicsCommunicationModelBase
    {
        /// <summary>
        /// Values are stored as given with no range checks, and WindowSizeMessageResolver copies
        /// each one unchanged into a WindowSizeMessage.
        /// </summary>
        public ChangeWindowSizeModel(
            int width,
            int height,
            int top,
            int left,
            int state,
            bool isExitFromFullScreen) : base(ConfigurerMessageType.WindowSize)
        {
            Width = width;
            Height = height;
            Top = top;
            Left = left;
            State = state;
            IsExitFromFullScreen = isExitFromFullScreen;
        }

        public bool IsExitFromFullScreen { get; }

        public int Height { get; }

        public int Width { get; }

        public int Top { get; }

        public int Left { get; }

        public int State { get; }
    }
}
