/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using Avalonia.Controls;
using Avalonia.VisualTree;

namespace ConfigurationMaster.App.UserControls.Tabs.Manipulation;

public partial class FunctionsDlTableControl : UserControl
{
    public FunctionsDlTableControl()
    {
        InitializeComponent();
    }
}
