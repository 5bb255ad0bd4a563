/*
 * One named port of a device. Text holds the signal assigned to the port; ports with null Text are
 * skipped by export.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class IoValue
{
    public string Port { get; }
    public string? Text { get; set; }
    public DeviceBase? ParentDevice { get; private set; }

    public IoValue(string port, DeviceBase? parentDevice)
    {
        Port = port;
        ParentDevice = parentDevice;
    }
}
