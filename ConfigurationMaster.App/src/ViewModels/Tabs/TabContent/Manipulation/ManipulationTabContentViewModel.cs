/*
 * Runs a device's valve manipulation tab. When the tab is shown it sends a start message, and when
 * it is hidden it sends a stop message. Each incoming data batch is passed to the child view
 * models: the functions table, the bottom read-only table, the position bar, accidents, valve
 * state, the buttons and the setpoint row. User actions go the other way: button presses become
 * enum writes, setpoint edits become float writes, and accident reset is a two-step write. All of
 * these go through the communication service, with reply callbacks that restore the controls. Data
 * handling and accident-based button refresh share one lock, so accident counts and button
 * enablement change together.
 */
using Avalonia.Media;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Accidents;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.ParameterTable;
using ConfigurationMaster.Model;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Manipulation;
using ConfigurationMaster.Model.Communication.Values;
using ConfigurationMaster.Model.Communication.WriteParameters;
using ConfigurationMaster.Model.Communication.WriteParametersResult;
using ConfigurationMaster.Model.Constatnts;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.Services;
using ConfigurationMaster.Services.Extensions;
using Microsoft.Extensions.DependencyInjection;
using ConfigurationMaster.App.Services.ParameterValue;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation;

internal class ManipulationTabContentViewModel : TabContentViewModelBase
{
    /// <summary>
    /// Optional wizard state. When it is null, StartManipulation leaves button and setpoint
    /// visibility unchanged.
    /// </summary>
    private readonly WizardRoot? _wizardRoot;
    private const bool WriteToDevice = true;
    private const string ClassName = nameof(ManipulationTabContentViewModel);

    private readonly ICommunicationService _communicationService;
    private readonly IValueService _valueService;
    private bool _isLoading;
    /// <summary>
    /// Set to true before each SendMessage and back to false when a reply arrives.
    /// RaiseAndSetIfChanged notifies bindings only when the value actually changes.
    /// </summary>
    private bool IsLoading
    {
        get => _isLoading;
        set => this.RaiseAndSetIfChanged(ref _isLoading, value);
    }
    private bool _isStarted;
    /// <summary>
    /// Changes only in the success callbacks of the start and stop messages. It stops a repeated
    /// show or hide from sending a second start or stop.
    /// </summary>
    private bool IsStarted
    {
        get => _isStarted;
        set => this.RaiseAndSetIfChanged(ref _isStarted, value);
    }

    /// <summary>
    /// Starts empty. UpdateBottomTable adds a row the first time each configured uid appears in the
    /// data.
    /// </summary>
    private ParameterTableViewModel BottomTable { get; } = new(new List<ParameterTableItemViewModel>());
    private FunctionsDiTableViewModel FunctionsDiTableViewModel { get; }
    private ValvePositionProgressBarViewModel ValvePositionProgressBarViewModel { get; }
    internal ManipulationButtonsViewModel ManipulationButtonsViewModel { get; }
    internal AccidentsViewModel Accidents { get; }

    private bool _valveControlParameterTableVisible;

    /// <summary>
    /// Set by StartManipulation from the wizard option each time the tab is shown.
    /// </summary>
    private bool ValveControlParameterTableVisible
    {
        get => _valveControlParameterTableVisible;
        set => this.RaiseAndSetIfChanged(ref _valveControlParameterTableVisible, value);
    }

    internal ParameterTableViewModel ValveControlParameterTable { get; }
    internal ParameterTableViewModel ValveStateParameterTable { get; }

    /// <summary>
    /// Guards OnManipulationData and RefreshButtonsByAccidents. C# locks are reentrant, so the
    /// refresh called inside OnManipulationData does not block.
    /// </summary>
    private readonly object _accidentsSync = new();
    /// <summary>
    /// True between the setpoint input's GotFocus and LostFocus. While it is true, incoming data
    /// does not overwrite what the user is typing.
    /// </summary>
    private bool _isValveControlFocused;
    /// <summary>
    /// Set when a setpoint write starts and cleared in that write's reply action. While it is set,
    /// further value-change events do not send, and device data does not overwrite the row.
    /// </summary>
    private bool _isUpdatingValveControl;

    private bool _isValveControlInputUpdated;
    /// <summary>
    /// Setting this to true paints the first setpoint row with the active background. Setting it to
    /// false leaves the current colour as it is.
    /// </summary>
    private bool IsValveControlInputUpdated
    {
        get => _isValveControlInputUpdated;
        set
        {
            this.RaiseAndSetIfChanged(ref _isValveControlInputUpdated, value);

            var valveControlParameterTableValueViewModel = ValveControlParameterTable.Items.FirstOrDefault();
            
            if (!value || valveControlParameterTableValueViewModel == null)
                return;

            valveControlParameterTableValueViewModel.BackgroundColor = _activeInputBackground;
        }
    }

    private readonly IBrush _activeInputBackground = new SolidColorBrush(Color.Parse("#CFE7F8"));

    #region test data

    /// <summary>
    /// Each tick asks the communication service to produce test manipulation data for the
    /// constructor's parameter snapshot. StopManipulation stops it.
    /// </summary>
    private readonly DispatcherTimer _testDataTimer = new() { Interval = TimeSpan.FromMilliseconds(1000) };

    #endregion

    public ManipulationTabContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext, WizardRoot? wizardRoot) : base(tabId, tabName, TabContentType.Manipulation, deviceContext)
    {
        _wizardRoot = wizardRoot;
        // A snapshot of the device parameters at construction time. The functions table, bottom
        // table, buttons and test timer all share it.
        var parameters = deviceContext.GetParameters().Values.ToList();
        _communicationService = ServiceInjector.GetService<ICommunicationService>();
        _valueService = ServiceInjector.GetService<IValueService>();

        // Start and stop messages follow tab visibility. The handlers are async lambdas on events,
        // so their awaits are not observed by the event raiser.
        TabShowed += async (_, _) => await StartManipulation();
        TabHidden += async (_, _) => await StopManipulation();
        // Offline disables the buttons and the setpoint with an offline tooltip. Any other status
        // re-enables both, and accident-based disabling is reapplied on the next data batch.
        DeviceStatusChanged += (_, args) =>
        {
            if (IsOffline())
            {
                DisableControls(Localization.Buttons.DeviceOfflineButtonTooltip);

                return;
            }

            EnableControls();
        };
        // Every device data batch, whether real or produced by the test timer, goes through
        // OnManipulationData.
        DeviceDataReceived += (_, args) => OnManipulationData(args.Parameters);

        FunctionsDiTableViewModel = new FunctionsDiTableViewModel(parameters);
        UpdateBottomTable(parameters);
        // The progress bar is seeded with this parameter's current value model, which is null when
        // the device has no such parameter.
        var valvePositionProgressBarViewModel = DeviceContext.GetParameter("1404416")?.ParameterValueModel;
        ValvePositionProgressBarViewModel = new ValvePositionProgressBarViewModel(valvePositionProgressBarViewModel);
        var accidentsParameterValue = 
            DeviceContext.GetParameter("1321472")?.ParameterValueModel;
        // The accidents view is seeded from the stored value and given OnAccidentsUpdated as its
        // callback.
        Accidents = new AccidentsViewModel(accidentsParameterValue, OnAccidentsUpdated);
        ManipulationButtonsViewModel = new ManipulationButtonsViewModel(OnManipulationButtonPressed, parameters);

        ValveControlParameterTable = CreateValveControlParameterTable();
        ValveStateParameterTable = CreateValveStateParameterTable();

        _testDataTimer.Tick += (_, _) => _communicationService.ReceiveTestManipulationData(parameters);
    }

    #region Параметры управления клапаном (верхняя правая табличка)

    /// <summary>
    /// Used for the offline state. Only the buttons and the setpoint table are disabled; the
    /// read-only tables stay as they are.
    /// </summary>
    private void DisableControls(string reason)
    {
        ManipulationButtonsViewModel.DisableButtons(reason);
        ValveControlParameterTable.Disable(reason);
    }

    private void EnableControls()
    {
        ManipulationButtonsViewModel.EnableButtons();
        ValveControlParameterTable.Enable();
    }

    /// <summary>
    /// Builds a one-row editable table for the setpoint parameter, or an empty table if the device
    /// lacks it. In that case Items.FirstOrDefault elsewhere yields null, and the loader and
    /// highlight steps are skipped.
    /// </summary>
    private ParameterTableViewModel CreateValveControlParameterTable()
    {
        var parameter = DeviceContext.GetParameter("2321408");

        if (parameter == null)
            return new ParameterTableViewModel(new List<ParameterTableItemViewModel>());

        var inputViewModel = _valueService.GetInputViewModel(
            parameter, 
            (sender, args) =>
            {
                // A send happens only for a decimal input that the user has focused and while no
                // write is pending. Values pushed in from device data arrive only when the input
                // is unfocused, so they are not echoed back as writes.
                if (sender is not DecimalInputViewModel decimalInputViewModel || _isUpdatingValveControl || !_isValveControlFocused)
                    return;

                // Set before sending so that further change events are ignored until the reply
                // action clears the flag.
                _isUpdatingValveControl = true;

                SendValveControlDecimalValue(decimalInputViewModel.GetValue());
            }
        );

        inputViewModel.GotFocus += (_, _) => _isValveControlFocused = true;
        inputViewModel.LostFocus += (_, _) => _isValveControlFocused = false;

        // The unit comes from the UOM attribute, falling back to an empty string when the
        // attribute is absent.
        var uom = parameter.GetUomAtribute()?.AttributeValueModel.GetString()
                  ?? string.Empty;

        // This row is labelled with the fixed text "Задание", whereas the other tables use the
        // parameter name.
        var valveParameterTableItem = new ParameterTableItemViewModel(parameter.Id, "Задание", parameter.FullName, inputViewModel, uom);

        return new ParameterTableViewModel([valveParameterTableItem]);
    }

    /// <summary>
    /// Builds a one-row display of the valve state. Its change handler does nothing and the input
    /// is disabled with the read-only reason, so it shows only device values.
    /// </summary>
    private ParameterTableViewModel CreateValveStateParameterTable()
    {
        var parameter = DeviceContext.GetParameter("1404160");

        if (parameter == null)
            return new ParameterTableViewModel([]);

        var inputViewModel = _valueService.GetInputViewModel(parameter, (_, _) => { });

        inputViewModel.Disable(Controls.ReadOnly);
        
        var uom = parameter.GetUomAtribute()?.AttributeValueModel.GetString()
                  ?? string.Empty;
        
        var valveParameterTableItem = new ParameterTableItemViewModel(parameter.Id, parameter.Name, parameter.FullName, inputViewModel, uom);

        return new ParameterTableViewModel([valveParameterTableItem]);
    }

    /// <summary>
    /// Обработка нажатия кнопок управления клапаном (Открыть полностью / Закрыть полностью / Остановить + кнопка сброса аварий)
    /// </summary>
    private void OnManipulationButtonPressed(object? sender, ManipulationButtonEventArgs manipulationButtonEventArgs)
    {
        try
        {
            var buttonType = manipulationButtonEventArgs.Type;

            // The reset button bypasses the value lookup. Every other button type is mapped to an
            // enum value and written to the control parameter.
            if (buttonType == ManipulationButtonType.ResetAccidents)
            {
                ResetAccidents();
                return;
            }

            var valueToSend = ManipulationButtonsViewModel.GetParameterValueByButtonType(buttonType);

            SendValveControlEnumParameter(valueToSend);
        }
        catch (Exception e)
        {
            // Failures are logged and not rethrown, so a bad press leaves the tab running.
            e.LogException(ClassName, nameof(OnManipulationButtonPressed));
        }
    }

    private void OnAccidentsUpdated(object? sender, EventArgs eventArgs)
    {
    }

    /// <summary>
    /// Walks the configured uid list rather than the incoming list, so rows are added in configured
    /// order. For example, if the data holds B then A and the constant order is A, B, row A is
    /// added before B. Uids absent from the data are skipped, and their rows keep their last
    /// values.
    /// </summary>
    private void UpdateBottomTable(List<ParameterMessageModel> parameterMessageModels)
    {
        var bottomTableParameters = parameterMessageModels
            .Where(x => ManipulationConstatnts.BottomTableParameterUids.Contains(x.Uid))
            .Select(p => p)
            .ToList();

        foreach (var bottomTableParameterUid in ManipulationConstatnts.BottomTableParameterUids)
        {
            var bottomTableParameterMessageModel = bottomTableParameters.FirstOrDefault(x => x.Uid == bottomTableParameterUid);

            if (bottomTableParameterMessageModel == null)
                continue;

            var bottomTableItem = BottomTable.GetItem(bottomTableParameterMessageModel.Id);

            if (bottomTableItem == null)
            {
                // A new row gets a read-only input. Later batches reach the SetValue branch
                // instead of adding a duplicate row.
                var inputViewModel = _valueService.GetInputViewModel(bottomTableParameterMessageModel!, (_, _) => { });

                var uom = bottomTableParameterMessageModel.GetUom();

                inputViewModel.Disable(Controls.ReadOnly);

                bottomTableItem = new ParameterTableItemViewModel(bottomTableParameterMessageModel.Id, bottomTableParameterMessageModel.Name, bottomTableParameterMessageModel.FullName, inputViewModel, uom);

                BottomTable.Add(bottomTableItem);

                continue;
            }

            // If the data repeats a uid, only its first occurrence is used here.
            _valueService.SetValue(bottomTableItem.ParameterValue, bottomTableParameterMessageModel.ParameterValueModel, bottomTableParameterMessageModel.ElementType);
        }
    }

    private void OnManipulationData(List<ParameterMessageModel> parametersFromDevice)
    {
        // Everything from one batch is applied under the accidents lock, so button state never
        // mixes two batches.
        lock (_accidentsSync)
        {
            FunctionsDiTableViewModel.Update(parametersFromDevice);
            UpdateBottomTable(parametersFromDevice);

            var valvePositionProgressBarValue = parametersFromDevice.GetByUid("1404416");
            
            if (valvePositionProgressBarValue != null)
            {
                ValvePositionProgressBarViewModel?.Update(valvePositionProgressBarValue.ParameterValueModel);
            }

            Accidents.Update(parametersFromDevice);

            // ToDictionary keyed by Uid throws on a duplicate uid in the batch, which stops the
            // rest of this batch's updates.
            ValveStateParameterTable.UpdateValues(parametersFromDevice.ToDictionary(x => x.Uid));

            ManipulationButtonsViewModel.UpdateButtons(parametersFromDevice);

            // Skipped while the user is editing or a setpoint write is pending, so a stale device
            // value does not replace the one being sent.
            if (!_isValveControlFocused && !_isUpdatingValveControl)
            {
                ValveControlParameterTable.UpdateValues(parametersFromDevice.ToDictionary(x => x.Uid));
            }

            // Runs after UpdateButtons so that this batch's accident count has the final say on
            // Up, Down and Stop.
            RefreshButtonsByAccidents();
        }
    }

    /// <summary>
    /// Any accident disables Up, Down and Stop with an empty reason. Zero accidents while online
    /// re-enables them. Zero accidents while offline leaves them as they are. The reset button is
    /// not touched.
    /// </summary>
    private void RefreshButtonsByAccidents()
    {
        lock (_accidentsSync)
        {
            if (Accidents.GetAccidentCount() > 0)
            {
                ManipulationButtonsViewModel.DisableButton(ManipulationButtonType.Up, "");
                ManipulationButtonsViewModel.DisableButton(ManipulationButtonType.Down, "");
                ManipulationButtonsViewModel.DisableButton(ManipulationButtonType.Stop, "");
            }

            if (Accidents.GetAccidentCount() == 0 && !IsOffline())
            {
                ManipulationButtonsViewModel.EnableButton(ManipulationButtonType.Up);
                ManipulationButtonsViewModel.EnableButton(ManipulationButtonType.Down);
                ManipulationButtonsViewModel.EnableButton(ManipulationButtonType.Stop);
            }
        }
    }

    private async Task StartManipulation()
    {
        #region Если выбран тип отсечной или защитной арматуры (параметр 47), то задание не отображается

        // Visibility is reapplied on every show, even when manipulation is already started.
        // Options 0 and 1 hide the buttons and the setpoint; option 2 hides only the setpoint;
        // option 3 hides only the buttons. Any other option shows everything.
        if (_wizardRoot is not null)
        {
            var parameter = _wizardRoot.GetParameterById("parametr47");
            ValveControlParameterTableVisible = true;

            ManipulationButtonsViewModel.ShowButton(ManipulationButtonType.Up);
            ManipulationButtonsViewModel.ShowButton(ManipulationButtonType.Down);
            ManipulationButtonsViewModel.ShowButton(ManipulationButtonType.Stop);

            if (parameter.SelectedOption==0 || parameter.SelectedOption == 1)
            {
                ManipulationButtonsViewModel.HideButton(ManipulationButtonType.Up);
                ManipulationButtonsViewModel.HideButton(ManipulationButtonType.Down);
                ManipulationButtonsViewModel.HideButton(ManipulationButtonType.Stop);
                ValveControlParameterTableVisible = false;
            }
            if (parameter.SelectedOption == 2)
            {
                ValveControlParameterTableVisible = false;
            }
            if(parameter.SelectedOption == 3)
            {
                ManipulationButtonsViewModel.HideButton(ManipulationButtonType.Up);
                ManipulationButtonsViewModel.HideButton(ManipulationButtonType.Down);
                ManipulationButtonsViewModel.HideButton(ManipulationButtonType.Stop);
            }
        }

        #endregion

        // Only the start message is guarded. The visibility logic above still runs.
        if (IsStarted)
            return;

        var startMessage = new StartManipulationModel(MessageExtensions.GetNewMessageId());

        // The error callback is empty, so a failed start leaves IsStarted false and the next show
        // tries again.
        await SendMessage(startMessage, () =>
        {
            IsStarted = true;

        }, () =>
        {
        });
    }

    private async Task StopManipulation()
    {
        // The test timer is stopped before the guard, so it stops even if manipulation never
        // started.
        _testDataTimer.Stop();

        if (!IsStarted)
            return;

        var stopMessage = new StopManipulationModel(MessageExtensions.GetNewMessageId());

        await SendMessage(stopMessage, () =>
        {
            IsStarted = false;

        }, () =>
        {
        });
    }

    /// <summary>
    /// Reset is a two-step write of the same enum parameter: first 0, then 1 only after the first
    /// write succeeds. Alarms are cleared locally only after the second write succeeds; an error or
    /// other reply to either write re-enables the controls with the alarms kept.
    /// </summary>
    private async void ResetAccidents()
    {
        try
        {
            // The reset loader is shown and the other controls are locked before anything is sent.
            // EndReset undoes this from the reply callbacks.
            ManipulationButtonsViewModel.DisableButtons(Controls.Loading);
            ManipulationButtonsViewModel.ShowLoader(ManipulationButtonType.ResetAccidents);
            ValveControlParameterTable.Disable(Controls.Loading);

            const int resetAccidentsValue = 0;

            var resetAccidentsParameter = DeviceContext.GetParameter("1379584");
            
            if (resetAccidentsParameter == null)
                return;

            // The first write sends 0 through the parameter's own value model, which is changed in
            // place here. SendParameter reads ParameterValueModel from the same parameter.
            var enumParameterValue = resetAccidentsParameter.ParameterValueModel as EnumValueModel ?? new EnumValueModel();
            enumParameterValue.SetValue(resetAccidentsValue);

            // Re-enables the controls and hides the loader, then reapplies accident-based
            // disabling so that Up, Down and Stop stay off if accidents remain.
            void EndReset()
            {
                EnableControls();
                ManipulationButtonsViewModel.HideLoader(ManipulationButtonType.ResetAccidents);
                RefreshButtonsByAccidents();
            }

            await SendParameter(resetAccidentsParameter, async r =>
            {
                // The callback runs as async void, so its own faults are caught here.
                try
                {
                    if (r is not WriteParametersResultMessageModel writeParametersResultModel)
                    {
                        EndReset();
                        return;
                    }

                    if (writeParametersResultModel.IsError)
                    {
                        EndReset();
                        return;
                    }

                    // The second step starts only after a successful reply to the first write. It
                    // sets the same model to 1 and sends it again.
                    var resetAccidentsValueToSet = 1;

                    enumParameterValue.SetValue(resetAccidentsValueToSet);

                    await SendParameter(resetAccidentsParameter, messageModelBase =>
                    {
                        if (messageModelBase is not WriteParametersResultMessageModel writeParametersResultMessageModel)
                        {
                            EndReset();
                            return;
                        }

                        if (writeParametersResultMessageModel.IsError)
                        {
                            EndReset();
                            return;
                        }

                        // A zero value clears the accident state locally without waiting for the
                        // next data batch.
                        var uLongValue = new UlongValueModel(0);

                        Accidents.Update(uLongValue);

                        EndReset();
                    });
                }
                catch (Exception e)
                {
                    e.LogException(ClassName, nameof(ResetAccidents));
                    EndReset();
                }
            });
        }
        catch (Exception e)
        {
            e.LogException(ClassName, nameof(ResetAccidents));
        }
        finally
        {
            // Runs when the outer await returns. EndReset repeats this refresh from inside the
            // reply callbacks.
            RefreshButtonsByAccidents();
        }
    }

    /// <summary>
    /// The option-name dictionary is empty; only the integer value is carried in the write.
    /// </summary>
    private WriteParametersMessageModel GetWriteParametersEnumMessageModel(string uid, int intValueToSet)
    {
        var enumValueModel = new EnumValueModel(
            new Dictionary<int, string>(),
            intValueToSet
        );

        return GetWriteParametersMessageModel(uid, enumValueModel);
    }

    private WriteParametersMessageModel GetWriteParametersFloatMessageModel(string uid, decimal decimalValueToSet)
    {
        // Casting decimal to float keeps about seven significant digits. For example, 12.345678901
        // is sent as roughly 12.34568.
        var floatValueModel = new FloatValueModel(
            (float)decimalValueToSet
        );

        return GetWriteParametersMessageModel(uid, floatValueModel);
    }

    private WriteParametersMessageModel GetWriteParametersMessageModel(string uid, ValueModelBase valueModelBase)
    {
        var parameter = DeviceContext.GetParameter(uid);

        // When the uid is not in the device context, the write still goes out, using the uid as
        // its name, Guid.Empty as its id and ElementType.None.
        var writeParameterMessageModel = parameter != null
            ? new WriteParameterMessageModel(parameter.Name, parameter.Id, parameter.ElementType, valueModelBase)
            : new WriteParameterMessageModel(uid, Guid.Empty, ElementType.None, valueModelBase);

        return new WriteParametersMessageModel(DeviceContext.GetDeviceId(), [writeParameterMessageModel],
            GetMessageId(), writeToDevice: true);
    }

    /// <summary>
    /// Sends the setpoint as a float write while the row and the buttons show the loading state.
    /// </summary>
    private async void SendValveControlDecimalValue(decimal parameterValue)
    {
        try
        {
            var writeParametersMessageModel = GetWriteParametersFloatMessageModel("2321408", parameterValue);
            ValveControlParameterTable.Disable(Controls.Loading);

            var travelTimeParameterViewModel = ValveControlParameterTable.Items.FirstOrDefault();

            travelTimeParameterViewModel?.ShowLoader();
            ManipulationButtonsViewModel.DisableButtons(Controls.Loading);
            ValveControlParameterTable.Disable(Controls.Loading);

            // The same action serves as both the success and the error callback. Whatever the
            // reply, the loader is hidden, the controls come back, the pending flag clears and the
            // row is highlighted.
            var action = () =>
            {
                travelTimeParameterViewModel?.HideLoader();
                ValveControlParameterTable.Enable();
                ManipulationButtonsViewModel.EnableButtons();
                _isUpdatingValveControl = false;
                IsValveControlInputUpdated = true;
            };

            await SendMessage(writeParametersMessageModel, action, action);
        }
        catch (Exception e)
        {
            e.LogException(ClassName, nameof(SendValveControlDecimalValue));
        }
    }

    private async void SendValveControlEnumParameter(int parameterValue)
    {
        try
        {
            // Button values are written as enum values to the valve control parameter.
            var writeParametersMessageModel = GetWriteParametersEnumMessageModel("1321728", parameterValue);

            ManipulationButtonsViewModel.GetManipulationButtonTypeByValue(parameterValue);

            // Команда отправляется дважды (костыль из-за особенностей поведения бэкенда)

            await SendMessage(writeParametersMessageModel, null, null)
                .ContinueWith(async _ =>
                {
                    await Task.Delay(100);
                    await SendMessage(writeParametersMessageModel, null, null);
                });
        }
        catch (Exception e)
        {
            e.LogException(ClassName, nameof(SendValveControlEnumParameter));
        }
    }

    /// <summary>
    /// A reply counts as success only when it is a BaseResponseMessageModel with IsError false. Any
    /// other type, or an error, goes to errorCallback. Either callback may be null.
    /// </summary>
    private async Task SendMessage(MessageModelBase messageModelBase, Action? callback, Action? errorCallback)
    {
        IsLoading = true;

        await _communicationService.SendMessage(messageModelBase, response =>
        {
            IsLoading = false;

            if (response is BaseResponseMessageModel { IsError: false })
            {
                callback?.Invoke();
            }
            else
            {
                errorCallback?.Invoke();
            }

            return Task.FromResult(true);
        });
    }

    /// <summary>
    /// Generates a fresh id for each write message.
    /// </summary>
    private static Guid GetMessageId()
    {
        return MessageExtensions.GetNewMessageId();
    }
    #endregion

    /// <summary>
    /// Wraps one parameter's current name, id, element type and value model in a single device
    /// write. The callback receives the raw reply whatever its outcome, so the caller has to check
    /// its type and IsError, as ResetAccidents does.
    /// </summary>
    private async Task SendParameter(ParameterMessageModel parametersMessage, Action<MessageModelBase> callback)
    {
        var writeParameters = new List<WriteParameterMessageModel>(1)
        {
            new(parametersMessage.Name, parametersMessage.Id,
                        parametersMessage.ElementType, parametersMessage.ParameterValueModel)
        };

        var message = new WriteParametersMessageModel(DeviceContext.GetDeviceId(), writeParameters,
            MessageExtensions.GetNewMessageId(), writeToDevice: true);

        await _communicationService.SendMessage(message, messageModelBase =>
        {
            IsLoading = false;

            callback.Invoke(messageModelBase);

            return Task.FromResult(true);
        });
    }
}
