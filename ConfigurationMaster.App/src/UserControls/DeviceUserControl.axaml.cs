/*
 * Code-behind for an Avalonia user control; constructing it only loads its paired XAML layout.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;

namespace ConfigurationMaster.App.UserControls;

public partial class DeviceUserControl : UserControl
{
    public DeviceUserControl()
    {
        InitializeComponent();
    }
}
