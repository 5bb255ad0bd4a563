using Avalonia.Media;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Accidents
{
    /// <summary>
    /// View model for accident
    /// </summary>
    internal class AccidentItemViewModel : ViewModelBase
    {
        #region Public fields
        
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }
        private double _opacity;

        /// <summary>
        /// Number
        /// </summary>
        public int Number { get; }
        
        /// <summary>
        /// Color
        /// </summary>
        public IBrush Color { get; }
        
        /// <summary>
        /// Opacity
        /// </summary>
        public double Opacity
        {
            get => _opacity;
            private set => this.RaiseAndSetIfChanged(ref _opacity, value);
        }

        private double _height;

        public double Height
        {
            get => _height;
            private set => this.RaiseAndSetIfChanged(ref _height, value);
        }
        #endregion
        /// <summary>
        /// Flag indicates that viewmodel is visible
        /// </summary>
        private bool _isVisible;

        #region Internal methods

        /// <summary>
        /// Show
        /// </summary>
        internal void Show()
        {
            // A visible row is 17 units tall. Hide sets the height to 0 so that a hidden row takes
            // no space in the list.
            _isVisible = true;
            Opacity = 1;
            Height = 17;
        }

        /// <summary>
        /// Hide
        /// </summary>
        internal void Hide()
        {
            
            // Collapsing both opacity and height removes the indicator visually while it stays in
            // the collection for reuse.
            Opacity = 0;
            Height = 0;
            _isVisible = false;
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Accident name</param>
        /// <param name="number">Accident number</param>
        /// <param name="color">Accident color</param>
        internal AccidentItemViewModel(string name, int number, IBrush color)
        {
            Name = name;
            Number = number;
            Color = color;
            // Both the field and the property are set to 0, so each indicator starts hidden until
            // Show is called.
            _opacity = 0;
            Opacity = 0;
            _height = 0;
            Height = 0;
        }

        #endregion


        /// <summary>
        /// Check for visibility
        /// </summary>
        /// <returns>True if viewmodel has late visibility flag</returns>
        internal bool IsVisible() => _isVisible;
    }
}
