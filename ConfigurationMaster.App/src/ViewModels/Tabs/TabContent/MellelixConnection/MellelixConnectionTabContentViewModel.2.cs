/*
 * Tab content that displays and exports device signal connections. Update runs
 * MellelixConnectionLogic over the wizard state and wraps the main connection, plus every
 * connected non-main one, in DeviceConnectionsViewModel instances. GetParametersForExport turns
 * these view models into flat export rows. Until Update has been called, MainConnection is null
 * and export returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.Model;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

internal class MellelixConnectionTabContentViewModel : TabContentViewModelBase
{
    private readonly IDeviceContext _deviceContext;
    private readonly WizardRoot _wizardRoot;

    private DeviceConnectionsViewModel _mainConnection;
    private bool _isConnectedDevicesVisible;

    private ObservableCollection<DeviceConnectionsViewModel> _connectedDevices = new();

    public DeviceConnectionsViewModel MainConnection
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

    public MellelixConnectionTabContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext, WizardRoot wizardRoot)
        : base(tabId, tabName, TabContentType.MellelixConnection, deviceContext)
    {
        _deviceContext = deviceContext;
        _wizardRoot = wizardRoot;
    }

    /// <summary>
    /// Rebuilds both view models from a fresh MellelixConnectionLogic run, so edits made in the wizard
    /// show up only after this is called again.
    /// </summary>
    public void Update()
    {
        var logic = new MellelixConnectionLogic(_wizardRoot);
        logic.Execute();

        // First throws InvalidOperationException if the logic yields no main connection.
        MainConnection = new DeviceConnectionsViewModel(logic.DeviceConnections.First(d => d.IsMain));

        // The collection is replaced rather than cleared and refilled, so the change is announced
        // through RaiseAndSetIfChanged. Disconnected non-main devices are left out.
        ConnectedDevices =
            new ObservableCollection<DeviceConnectionsViewModel>(
                logic.DeviceConnections.Where(d => d is { IsMain: false, IsConnected: true })
                    .Select(d => new DeviceConnectionsViewModel(d)));

        IsConnectedDevicesVisible = ConnectedDevices.Count != 0;
    }

    /// <summary>
    /// For each device the rows are: a header, the warning if visible, one row per port with text,
    /// and a blank separator. For example, a main device with 2 assigned ports plus one extra
    /// device with a warning and 1 assigned port gives 4 + 4 = 8 rows.
    /// </summary>
    internal override List<ParameterExportModel> GetParametersForExport()
    {
        var result = new List<ParameterExportModel>();
        if (MainConnection == null)
            return result;

        var connections = new List<DeviceConnectionsViewModel> { MainConnection };
        connections.AddRange(ConnectedDevices);

        foreach (var connection in connections)
        {
            result.Add(new ParameterExportModel
            (
                $"{connection.DeviceName} - {connection.DeviceDescription}",
                "",
                ""
            ));

            if (connection.IsWarningVisible)
            {
                result.Add(new ParameterExportModel
                (
                    connection.DeviceConnectionWarning,
                    "",
                    ""
                ));
            }

            // Ports whose Text is null are skipped, while an empty Text still produces a row.
            result.AddRange(connection.Ports.Where(p => p.Text is not null)
                .Select(port => new ParameterExportModel
                (
                    null,
                    port.Port,
                    port.Text ?? string.Empty
                )));

            result.Add(new ParameterExportModel
            (
                "",
                "",
                ""
            ));
        }

        return result;
    }
}
