/*
 * Avalonia user control whose constructor builds its layout from the matching markup file.
 */
using Avalonia.Controls;

namespace ConfigurationMaster.App.UserControls.Tabs.MellelixConnections;

public partial class DeviceConnectionsControl : UserControl
{
    public DeviceConnectionsControl()
    {
        // Loads the markup, so its child controls exist before anything uses them.
        InitializeComponent();
    }
}
