using Avalonia.Controls;

namespace ConfigurationMaster.App.UserControls;

/// <summary>
/// Error panel of the main window: the message and its description from ErrorMessageViewModel.
/// </summary>
public partial class ErrorMesssageControl : UserControl
{
    public ErrorMesssageControl() => InitializeComponent();
}
