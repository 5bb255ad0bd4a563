using Avalonia.Media;

namespace ConfigurationMaster.App.Constants
{
    /// <summary>
    /// Brushes shared by inputs, buttons and the valve bar; the colours match the brushes in App.axaml.
    /// </summary>
    public static class InputConstatnts
    {
        public static readonly IBrush DefaultButtonBackground = new SolidColorBrush(Color.Parse("#FFFFFFFF"));

        public static readonly IBrush InputBackground = new SolidColorBrush(Color.Parse("#FFFFFFFF"));

        public static readonly IBrush DisableInputBackground = new SolidColorBrush(Color.Parse("#66808080"));

        public static readonly IBrush BlackBrush = Brushes.Black;

        public static readonly IBrush WhiteBrush = Brushes.White;
    }
}
