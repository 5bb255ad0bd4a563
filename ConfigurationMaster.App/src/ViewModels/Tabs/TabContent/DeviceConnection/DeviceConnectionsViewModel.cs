/*
 * Turns one device connection into display values: a heading built from the device name, a main or
 * additional module label, the warning text and a flat list of the device's ports. IoValue pairs a
 * port name with optional editable text and its owning device.
 */
using Avalonia.Media;
using DynamicData;
using System.Collections.ObjectModel;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

public class DeviceConnectionsViewModel : ViewModelBase
{
    public string DeviceName { get; }


    public string DeviceDescription { get; }
    public string DeviceConnectionWarning { get; }

    public bool IsWarningVisible { get; }

    public ObservableCollection<IoValue> Ports { get; } = [];

    public DeviceConnectionsViewModel(DeviceConnection deviceConnection)
    {
        DeviceName = "Сигналы, подключаемые к " + deviceConnection.Device.Name;
        DeviceDescription = deviceConnection.IsMain ? "Основной модуль" : "Дополнительный модуль";
        DeviceConnectionWarning = deviceConnection.WarningDescription;
        // Visibility depends only on IsMain, not on whether the warning text is empty.
        IsWarningVisible = !deviceConnection.IsMain;
        // Ports are listed with Di first, then Ai, Do and Ao, each group in its source order.
        Ports.AddRange(deviceConnection.Device.Di);
        Ports.AddRange(deviceConnection.Device.Ai);
        Ports.AddRange(deviceConnection.Device.Do);
        Ports.AddRange(deviceConnection.Device.Ao);
    }
}

public class IoValue(string port, DeviceBase parentDevice)
{
    public string Port { get; } = port;

    public string? Text { get; set; }
    public DeviceBase ParentDevice { get; private set; } = parentDevice;
}
