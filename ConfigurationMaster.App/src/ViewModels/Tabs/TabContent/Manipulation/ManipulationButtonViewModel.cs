/*
 * Extends the shared button view model with a fixed manipulation type and a background brush that
 * can change after creation. The type is how the buttons collection finds a button. The color goes
 * through RaiseAndSetIfChanged, so bound views repaint whenever SetColor replaces it.
 */
using Avalonia.Media;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.Models.Enum;
using ReactiveUI;
using System.Windows.Input;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation
{
    internal class ManipulationButtonViewModel : ButtonViewModel
    {
        private IBrush _color;

        internal ManipulationButtonType ManipulationButtonType { get; }
        internal IBrush Color
        {
            get => _color;
            private set => this.RaiseAndSetIfChanged(ref _color, value);
        }

        internal ManipulationButtonViewModel(
            ManipulationButtonType type,
            string buttonText,
            string buttonDescription,
            ICommand command,
            bool visible,
            bool disabled,
            IBrush color) : base(buttonText, buttonDescription, command, visible, disabled)
        {
            ManipulationButtonType = type;
            _color = color;
            Color = color;
        }

        internal void SetColor(IBrush color)
        {
            Color = color;
        }
    }
}
