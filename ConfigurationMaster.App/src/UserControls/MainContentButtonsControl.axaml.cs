/*
 * Code-behind for a user control whose layout and content come entirely from its paired XAML
 * markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using ConfigurationMaster.App.TemplatedControls;
using ConfigurationMaster.App.ViewModels;
using Avalonia.Media;
using CustomButton = ConfigurationMaster.App.TemplatedControls.CustomButton;

namespace ConfigurationMaster.App.UserControls;

public partial class MainContentButtonsControl : UserControl
{
    /// <summary>
    /// InitializeComponent loads that markup, and without this call the control would show none of
    /// its content.
    /// </summary>
    public MainContentButtonsControl() => InitializeComponent();
}
