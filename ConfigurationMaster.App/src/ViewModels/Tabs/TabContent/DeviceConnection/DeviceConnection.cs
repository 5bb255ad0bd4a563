/*
 * Records whether a device is connected, plus an optional warning text. Connect keeps the earlier
 * warning when passed null, and Disconnect only clears the flag, leaving the warning in place.
 */
using System.Diagnostics;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

[DebuggerDisplay("[{Device.Name}] Connected={IsConnected}")]
public class DeviceConnection(DeviceBase device, bool isMain = false)
{
    public DeviceBase Device { get; } = device;
    public bool IsMain { get; } = isMain;
    public bool IsConnected { get; private set; }

    public string WarningDescription { get; private set; } = string.Empty;

    public void Connect(string? warningDescription = null)
    {
        if (warningDescription != null)
            WarningDescription = warningDescription;
        
        IsConnected = true;
    }
    
    public void Disconnect() => IsConnected = false;
}
