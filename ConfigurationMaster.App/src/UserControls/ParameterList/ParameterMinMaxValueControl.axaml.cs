/*
 * Code-behind whose only work is loading the control's markup-defined layout when constructed.
 */
using Avalonia.Controls;

namespace ConfigurationMaster.App.UserControls.ParameterList;

public partial class ParameterMinMaxValueControl : UserControl
{
    public ParameterMinMaxValueControl()
    {
        InitializeComponent();
    }
}
