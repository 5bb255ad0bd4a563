/*
 * Avalonia user control code-behind whose constructor only loads its paired XAML layout.
 */
using Avalonia.Controls;

namespace ConfigurationMaster.App.UserControls.ParameterList.ParameterValues;

public partial class ParameterValueControl : UserControl
{
    public ParameterValueControl()
    {
        this.InitializeComponent();
    }
}
