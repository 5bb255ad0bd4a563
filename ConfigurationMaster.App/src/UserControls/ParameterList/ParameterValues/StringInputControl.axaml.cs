/*
 * Code-behind for a user control that edits a string value, whose got-focus and lost-focus
 * handlers each read the data context through GetDataCantext.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using ConfigurationMaster.App.ViewModels.Inputs;

namespace ConfigurationMaster.App.UserControls.ParameterList.ParameterValues
{
    public partial class StringInputControl : UserControl
    {
        public StringInputControl()
        {
            InitializeComponent();
        }

        private void InputElement_OnGotFocus(object? sender, GotFocusEventArgs e)
        {
            GetDataCantext();
        }

        private StringInputViewModel GetDataCantext()
        {
            // The null-forgiving cast returns null when DataContext is unset or is not a
            // StringInputViewModel.
            return (DataContext as StringInputViewModel)!;
        }

        private void InputElement_OnLostFocus(object? sender, RoutedEventArgs e)
        {
            GetDataCantext();
        }
    }
}
