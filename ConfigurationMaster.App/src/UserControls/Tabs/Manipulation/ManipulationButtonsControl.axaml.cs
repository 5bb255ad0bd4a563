/*
 * Avalonia user control whose layout comes entirely from its paired markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace ConfigurationMaster.App.UserControls.Tabs.Manipulation;

public partial class ManipulationButtonsControl : UserControl
{
    public ManipulationButtonsControl()
    {
        // Loads the AXAML markup, which builds the child controls it declares.
        InitializeComponent();
    }
}
