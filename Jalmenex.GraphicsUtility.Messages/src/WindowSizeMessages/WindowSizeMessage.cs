/*
 * Outgoing window message that mirrors ChangeWindowSizeModel field for field: size, position, an
 * integer state and the exit-from-full-screen flag. All values are read-only and serialized with
 * the WindowSize tag.
 */
namespace Jalmenex.GraphicsUtility.Messages.WindowSizeMessages
{
    public class WindowSizeMessage : ConfigurerMessageBase
    {
        /// <summary>
        /// Parameter order is width, height, top, left; passing top and left swapped still compiles
        /// without warning.
        /// </summary>
        public WindowSizeMessage(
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
