/*
 * Lays the mapped signals from a KxyFunctionResult onto two devices, each with eight DI and eight
 * DO, and exposes them for display and export. Update must run after the validation tab has
 * published its signals. It builds fresh devices and labels each terminal with localized text. It
 * always connects the main device and connects the second only when some signal is numbered above
 * 8. Export then walks the connected devices in that order.
 */
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyConnection;

using KxyValidation.Model;

public class KxyConnectionViewModel : TabContentViewModelBase
        {
        private readonly KxyFunctionResult _functionResult;

        private DeviceConnectionsViewModel? _mainConnection;
        private DeviceConnectionsViewModel? _prmConnection;
        private bool _isPrmVisible;

        public DeviceConnectionsViewModel? MainConnection
        {
                get => _mainConnection;
                private set => this.RaiseAndSetIfChanged(ref _mainConnection, value);
        }

        public DeviceConnectionsViewModel? PrmConnection
        {
                get => _prmConnection;
                private set => this.RaiseAndSetIfChanged(ref _prmConnection, value);
        }

        public bool IsPrmVisible
        {
                get => _isPrmVisible;
                private set => this.RaiseAndSetIfChanged(ref _isPrmVisible, value);
        }

        public KxyConnectionViewModel(Guid tabId,
                string tabName,
                IDeviceContext deviceContext,
                KxyFunctionResult functionResult) : base(tabId, tabName, TabContentType.KxyConnection, deviceContext)
        {
                _functionResult = functionResult;
                // Lays out what the validation tab last published.
                TabShowed += (_, _) => Update();
        }

        public void Update()
        {
                var functionLocalization = FunctionLocalizationLoader.LoadFromResource("ViewModels.Tabs.TabContent.KxyValidation.KXY1-M02_function_loc.json");

                // New devices on every call, so labels from an earlier mapping do not remain.
                var mainDevice = new KxyMainDevice();
                mainDevice.Init();
                var prmDevice = new KxyPrmDevice();
                prmDevice.Init();

                foreach (var s in _functionResult.DiSignals.Concat(_functionResult.DoSignals))
                {
                        // The key joins the localization prefix with the unpadded logical index,
                        // so a prefix followed by 3 is looked up as that prefix plus "3". A
                        // missing key shows the key itself.
                        string text = functionLocalization.Ru.GetValueOrDefault(s.Loc + s.LogicalIndex, s.Loc + s.LogicalIndex);

                        bool isDi = s.Name.StartsWith("map_DI_", StringComparison.OrdinalIgnoreCase);

                        // Numbers 1–8 address the main device and 9–16 the second: 3 lands on
                        // index 2 of the main device, and 11 on index 2 of the second. Zero never
                        // arrives because validation drops it, and numbers above 16 fall outside
                        // both arrays.
                        if (s.Value <= 8)
                        {
                                // Основной
                                var ioValue = isDi ? mainDevice.Di[s.Value - 1] : mainDevice.Do[s.Value - 1];
                                ioValue.Text = text;
                        }
                        else
                        {
                                // ПРМ
                                var ioValue = isDi ? prmDevice.Di[s.Value - 8 - 1] : prmDevice.Do[s.Value - 8 - 1];
                                ioValue.Text = text;
                        }
                        
                }

                var mainConnection = new DeviceConnection.DeviceConnection(mainDevice, isMain: true);
                mainConnection.Connect();
                MainConnection = new DeviceConnectionsViewModel(mainConnection);


                bool anyGt8 = _functionResult.DiSignals.Concat(_functionResult.DoSignals)
                        .Any(s => s.Value > 8);

                // The second device is labelled either way, but it is connected and shown only
                // when it carries a signal.
                if (anyGt8)
                {
                        var prmConnection = new DeviceConnection.DeviceConnection(prmDevice);
                        prmConnection.Connect();
                        PrmConnection = new DeviceConnectionsViewModel(prmConnection);
                }
                else
                {
                        PrmConnection = null;
                }

                IsPrmVisible = anyGt8;

        }

        internal override List<ParameterExportModel> GetParametersForExport()
        {
                var parameters = new List<ParameterExportModel>();

                // Nothing to export until Update has run.
                if (MainConnection == null)
                        return parameters;

                // IsPrmVisible is set in the same Update as PrmConnection, so when it is true,
                // PrmConnection is non-null.
                foreach (var model in IsPrmVisible ? new List<DeviceConnectionsViewModel> { MainConnection, PrmConnection } : new List<DeviceConnectionsViewModel> { MainConnection })
                {
                        // Each device yields a header row, an optional warning row, one row per
                        // labelled port and a blank separator row.
                        parameters.Add(new ParameterExportModel(
                                model.DeviceName + " - " + model.DeviceDescription, "", ""));

                        if (model.IsWarningVisible)
                        {
                                parameters.Add(new ParameterExportModel(
                                        model.DeviceConnectionWarning, "", ""));
                        }

                        // Ports whose Text is null are left out.
                        parameters.AddRange(model.Ports
                                .Where(p => p.Text != null)
                                .Select(port => new ParameterExportModel(
                                        null,
                                        port.Port,
                                        port.Text ?? string.Empty)));

                        parameters.Add(new ParameterExportModel(
                                "", "", ""));
                }

                return parameters;
        }
}
