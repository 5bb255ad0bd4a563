/*
 * Backs the MELLELIX360 connection tab. Update resolves and runs the connection logic for the current
 * configuration file, then wraps the main device and each connected non-main device in view
 * models. GetParametersForExport flattens those into export rows. Until Update has run,
 * MainConnection is null and export returns an empty list.
 */
using System.Collections.ObjectModel;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;
using ConfigurationMaster.Model;
using DynamicData;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

internal class MellelixConnectionTabContentViewModel : TabContentViewModelBase
{
    private readonly IDeviceContext _deviceContext;
    private readonly WizardRoot _wizardRoot;
    private DeviceConnectionsViewModel? _mainConnection;
    private ObservableCollection<DeviceConnectionsViewModel> _connectedDevices = [];
    private bool _isConnectedDevicesVisible;

    public DeviceConnectionsViewModel? MainConnection
    {
        get => _mainConnection;
        private set => this.RaiseAndSetIfChanged(ref _mainConnection, value);
    }

    public ObservableCollection<DeviceConnectionsViewModel> ConnectedDevices
    {
        get => _connectedDevices;
        private set => this.RaiseAndSetIfChanged(ref _connectedDevices, value);
    }

    public bool IsConnectedDevicesVisible
    {
        get => _isConnectedDevicesVisible;
        private set => this.RaiseAndSetIfChanged(ref _isConnectedDevicesVisible, value);
    }

    public MellelixConnectionTabContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext, WizardRoot wizardRoot) : base(tabId, tabName, TabContentType.MellelixConnection, deviceContext)
    {
        _deviceContext = deviceContext;
        _wizardRoot = wizardRoot;
    }

    public void Update()
    {
        // Exceptions from version resolution, such as a bad or missing map entry, propagate out of
        // Update.
        var parser = MellelixConnectionLogicResolver.Create(
            _wizardRoot,
            _deviceContext.GetConfigurationFilePath());
        parser.Execute();

        // First throws if no connection is marked as main.
        MainConnection = new DeviceConnectionsViewModel(parser.DeviceConnections
            .First(d => d.IsMain));
        // The collection is replaced rather than cleared, so bindings receive a change
        // notification for ConnectedDevices; null entries are skipped.
        ConnectedDevices =
            new ObservableCollection<DeviceConnectionsViewModel>(parser.DeviceConnections
                .Where(d => d != null && !d.IsMain && d.IsConnected)
                .Select(d => new DeviceConnectionsViewModel(d)));
        IsConnectedDevicesVisible = ConnectedDevices.Count != 0;
    }

    internal override List<ParameterExportModel> GetParametersForExport()
    {
        var result = new List<ParameterExportModel>();

        if (MainConnection == null)
            return result;

        var all = new List<DeviceConnectionsViewModel> { MainConnection };
        all.AddRange(ConnectedDevices);

        foreach (var device in all)
        {
            // Each device produces a header row "name - description", an optional warning row, one
            // row per port with non-null text, and a blank separator row.
            result.Add(new ParameterExportModel($"{device.DeviceName} - {device.DeviceDescription}", "", ""));
            if (device.IsWarningVisible)
                result.Add(new ParameterExportModel(device.DeviceConnectionWarning, "", ""));

            result.AddRange(device.Ports
                .Where(p => p.Text != null)
                .Select(port => new ParameterExportModel(null, port.Port, port.Text ?? string.Empty)));

            result.Add(new ParameterExportModel("", "", ""));
        }

        return result;
    }
}
