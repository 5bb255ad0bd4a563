/*
 * Snapshot view model for one device connection. It builds labels from the device name and the
 * main-module flag, and copies every port into Ports in DI, AI, DO, AO order. Values are read once
 * in the constructor, so later changes to the connection are not reflected.
 */
using System.Collections.ObjectModel;
using DynamicData;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class DeviceConnectionsViewModel : ViewModelBase
{
    public ObservableCollection<IoValue> Ports { get; } = new();
    public string DeviceName { get; }
    public string DeviceDescription { get; }

    public string DeviceConnectionWarning { get; }
    public bool IsWarningVisible { get; }

    public DeviceConnectionsViewModel(DeviceConnection deviceConnection)
    {
        DeviceName = $"Сигналы, подключаемые к {deviceConnection.Device.Name}";
        DeviceDescription = deviceConnection.IsMain ? "Основной модуль" : "Дополнительный модуль";
        DeviceConnectionWarning = deviceConnection.WarningDescription;
        // The warning shows for every non-main device, even when its warning text is empty.
        IsWarningVisible = !deviceConnection.IsMain;
        Ports.AddRange(deviceConnection.Device.Di);
        Ports.AddRange(deviceConnection.Device.Ai);
        Ports.AddRange(deviceConnection.Device.Do);
        Ports.AddRange(deviceConnection.Device.Ao);
    }
}
