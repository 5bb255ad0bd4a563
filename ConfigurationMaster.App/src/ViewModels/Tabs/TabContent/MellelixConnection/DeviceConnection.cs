/*
 * Records which device takes part in a connection, whether it is the main module, and an optional
 * warning text. IsConnected and WarningDescription can change only through Connect and Disconnect.
 */
using System.Diagnostics;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

[DebuggerDisplay("[{Device.Name}] Connected={IsConnected}")]
public class DeviceConnection
{
    private DeviceBase _device;
    private bool _isMain;

    public DeviceBase Device => _device;
    public bool IsMain => _isMain;

    public bool IsConnected { get; private set; }
    public string WarningDescription { get; private set; }

    public DeviceConnection(DeviceBase device, bool isMain = false)
    {
        _device = device;
        _isMain = isMain;
        WarningDescription = string.Empty;
    }

    /// <summary>
    /// Passing null keeps the previous warning, which starts as an empty string. Disconnect leaves
    /// the warning unchanged.
    /// </summary>
    public void Connect(string warningDescription = null)
    {
        if (warningDescription is not null)
            WarningDescription = warningDescription;
        IsConnected = true;
    }

    public void Disconnect()
        => IsConnected = false;
}
