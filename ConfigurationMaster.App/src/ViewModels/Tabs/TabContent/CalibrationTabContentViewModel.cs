/*
 * Runs the calibration tab for one device. It shows travel time, calibration stage and valve
 * position as one-row parameter tables, along with an accidents view and buttons to start
 * calibration and reset accidents. Writes go to the communication service as messages addressed to
 * the device id, and each response callback clears IsLoading and recomputes which controls are
 * enabled. Device data arrives through OnCalibrationData, which runs behind a one-slot semaphore.
 * It refreshes the tables and accidents, and it sends a stop request once the reported stage
 * reaches the complete value. Enabling and disabling controls happens in one place,
 * SetControlStatus, and it runs again whenever IsLoading, IsStarted, the device status or the
 * accidents change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Accidents;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.Inputs.ComboBox;
using ConfigurationMaster.App.ViewModels.ParameterTable;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Calibration;
using ConfigurationMaster.Model.Communication.Values;
using ConfigurationMaster.Model.Communication.WriteParameters;
using ConfigurationMaster.Model.Communication.WriteParametersResult;
using ParameterMessageModel = ConfigurationMaster.Model.Communication.ParameterMessageModel;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Models.EventArgs.Tab;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.Services.ParameterValue;
using ConfigurationMaster.Model.Communication.Attribute;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent;

/// <summary>
/// The calibration state lives in two flags, IsLoading and IsStarted. Every button, table and
/// device event reads or sets these flags and then recomputes the controls.
/// </summary>
internal class CalibrationTabContentViewModel : TabContentViewModelBase {
    #region Variables

    /// <summary>
    /// Passed as the last argument to all three message types this class builds: start, stop and
    /// single-parameter writes.
    /// </summary>
    private const bool WriteToDevice = true;

    /// <summary>
    /// Device parameter UIDs used as keys for DeviceContext lookups; the tables, fallbacks and
    /// sends all refer to parameters through these.
    /// </summary>
    private const string TravelTimeParameterUid = "1321216";
    private const string CalibrationStageParameterUid = "2888448";
    private const string ValvePositionParameterUid = "1404416";
    
    private const string AccidentsParameterUid = "1321472";
    private const string StartCalibrationParameterUid = "1320192";
    private const string ResetAccidentsParameterUid = "1379584";

    /// <summary>
    /// An accident under this key does not block starting calibration by itself; see
    /// SetDefaultControlStatus.
    /// </summary>
    private const int PositionAccidentKey = 18;
    /// <summary>
    /// Value written to the start parameter in StartCalibration; EndCalibrationValue is written in
    /// StopCalibration.
    /// </summary>
    private const int StartCalibrationValue = 1;
    private const int EndCalibrationValue = 0;
    /// <summary>
    /// Stage value from the device that triggers StopCalibration; it matches the last entry of the
    /// stage combo box.
    /// </summary>
    private const int CalibrationCompleteValue = 4;

    private readonly IValueService _valueService;
    private readonly ICommunicationService _communicationService;
    
    /// <summary>
    /// Filled in the constructor either from the device context or from a placeholder model, so
    /// these fields are never null.
    /// </summary>
    private readonly ParameterMessageModel _calibrationParameter;
    private readonly ParameterMessageModel _stageParameter;
    private readonly ParameterMessageModel _valvePositionParameter;
    
    #endregion

    #region Properties

    internal ParameterTableViewModel TravelTimeParameterTable { get; }
    /// <summary>
    /// Assigned once in the constructor, like the other tables.
    /// </summary>
    internal ParameterTableViewModel CalibrationStageParameterTable { get; private set; }
    internal ParameterTableViewModel ValvePositionParameterTable { get; }
    
    internal AccidentsViewModel Accidents { get; }
    
    internal ButtonViewModel StartButtonViewModel { get; }
    internal ButtonViewModel ResetAccidentsButtonViewModel { get; }

    /// <summary>
    /// Lets only one OnCalibrationData run at a time, because it is async void and can be entered
    /// again by further device data or timer ticks while an earlier run is still awaiting.
    /// </summary>
    private readonly SemaphoreSlim _semaphoreSlim = new(1, 1);

    private bool _isLoading;
    /// <summary>
    /// The setter re-runs SetControlStatus on every assignment, so setting this flag is enough to
    /// refresh the buttons and tables.
    /// </summary>
    private bool IsLoading
    {
        get => _isLoading;
        set
        {
            this.RaiseAndSetIfChanged(ref _isLoading, value);
            SetControlStatus();
        }
    }
    
    private bool _isStarted;
    /// <summary>
    /// Set to true only after a successful start response, and back to false on a successful stop
    /// response or any device status change.
    /// </summary>
    public bool IsStarted
    {
        get => _isStarted;
        set
        {
            this.RaiseAndSetIfChanged(ref _isStarted, value);
            SetControlStatus();
        }
    }
    
    #endregion

    #region CTOR

    public CalibrationTabContentViewModel(
        Guid tabId,
        string tabName,
        IDeviceContext deviceContext,
        EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler)
        : base(
            tabId,
            tabName,
            TabContentType.Сalibration,
            deviceContext) {
        // The show and hide handlers only log to the console.
        TabShowed += (_, _) => {
            Console.WriteLine("Calibration showed");
        };

        TabHidden += (_, _) => {
            Console.WriteLine("Calibration hidden");
        };
        
        // A status change, such as going offline, drops the started state, so the controls fall
        // back to offline or default mode.
        DeviceStatusChanged += delegate {
            IsStarted = false;
            SetControlStatus();
        };
        
        // When the device has no such parameter, a placeholder with an empty id, empty names and
        // an empty enum value stands in, so later code can read Name and ParameterValueModel
        // without null checks.
        _stageParameter = DeviceContext.GetParameter(CalibrationStageParameterUid) ??
            new ParameterMessageModel(Guid.Empty, CalibrationStageParameterUid, string.Empty, string.Empty,
                new EnumValueModel(new Dictionary<int, string>(), 0), [], ElementType.Enum);
        
        _calibrationParameter = DeviceContext.GetParameter(StartCalibrationParameterUid) ??
            new ParameterMessageModel(Guid.Empty, StartCalibrationParameterUid, string.Empty, string.Empty,
                new EnumValueModel(new Dictionary<int, string>(), 0), [], ElementType.Enum);

        _valvePositionParameter = DeviceContext.GetParameter(ValvePositionParameterUid) ??
            new ParameterMessageModel(Guid.Empty, ValvePositionParameterUid, string.Empty, string.Empty,
                new EnumValueModel(new Dictionary<int, string>(), 0), [], ElementType.Enum);
        
        // Both services are resolved here; the parameter table builders below depend on
        // _valueService, so this must come before them.
        _communicationService = ConfigurationMaster.Services.ServiceInjector.GetService<ICommunicationService>();
        _valueService = ConfigurationMaster.Services.ServiceInjector.GetService<IValueService>();

        #region ParameterTables

        // Each edit of travel time writes the value to the device, except edits flagged as
        // reverting, so rolling a value back does not write it again. The handler is an async
        // lambda that nothing awaits, so exceptions are caught and logged here.
        TravelTimeParameterTable = GetParameterTableData(
            TravelTimeParameterUid,
            async (_, eventArgs) => {
                try {
                    if (eventArgs.SourceEventArgs.IsReverting) {
                        return;
                    }
                    
                    await SendTravelTime();
                }
                catch (Exception ex) {
                    Console.WriteLine(ex);
                }
            });
        
        #endregion

        #region Buttons
        
        // CreateFromTask wraps StartCalibration and ResetAccidents so the button command runs the
        // async method on each click.
        StartButtonViewModel = CreateButtonData(
            ReactiveCommand.CreateFromTask(StartCalibration),
            Localization.Calibration.StartCalibration);
        
        var resetAccidentsCommand = ReactiveCommand.CreateFromTask(ResetAccidents);
        ResetAccidentsButtonViewModel = CreateButtonData(
            resetAccidentsCommand,
            Localization.Calibration.ResetAccidents);
        
        #endregion

        // The stage table uses a read-only combo box instead of the value service's input, built
        // by GetCalibrationStageEnumValue.
        CalibrationStageParameterTable = GetCalibrationStageParameterTableData();
        
        // Valve position is display-only: it gets a no-op update handler and is disabled with an
        // empty tooltip.
        ValvePositionParameterTable = GetParameterTableData(ValvePositionParameterUid, (_, _) => {});
        ValvePositionParameterTable.Disable(string.Empty);

        var accidentsParameter = DeviceContext.GetParameter(AccidentsParameterUid);
        // The accidents view receives the parameter's value model, which may be null, and reports
        // changes through OnAccidentsUpdated.
        Accidents = new AccidentsViewModel(accidentsParameter?.ParameterValueModel, OnAccidentsUpdated);
        
        DeviceDataReceived += (_, args) => {
            OnCalibrationData(args.Parameters);
        };

        // The first control computation must come after every table, button and Accidents is
        // assigned, because SetControlStatus touches all of them.
        SetControlStatus();
    }

    /// <summary>
    /// The tooltip depends on the phase. During a start request IsStarted is still false, so the
    /// controls show Loading. During a stop request IsStarted is still true, so travel time and
    /// start show CalibrationProcessing.
    /// </summary>
    private void SetLoadingControlStatus(){
        switch (IsStarted) {
            case true:
                TravelTimeParameterTable.Disable(Localization.Calibration.CalibrationProcessing);
                StartButtonViewModel.Disable(Localization.Calibration.CalibrationProcessing);
                ResetAccidentsButtonViewModel.Disable(Localization.Controls.Loading);
                break;
            case false:
            default:
                TravelTimeParameterTable.Disable(Localization.Controls.Loading);
                StartButtonViewModel.Disable(Localization.Controls.Loading);
                ResetAccidentsButtonViewModel.Disable(Localization.Controls.Loading);
                break;
        }
    }
    
    /// <summary>
    /// While calibration runs, travel time and start stay locked, and resetting accidents is
    /// allowed only if at least one accident is present.
    /// </summary>
    private void SetStartedControlStatus(){
        TravelTimeParameterTable.Disable(Localization.Calibration.CalibrationProcessing);
        StartButtonViewModel.Disable(Localization.Calibration.CalibrationProcessing);
        
        if (HasAccidents()) {
            ResetAccidentsButtonViewModel.Enable();
        } else {
            ResetAccidentsButtonViewModel.Disable(Localization.Calibration.NoAccidents);
        }
    }
    
    /// <summary>
    /// Outside calibration the valve position display is set to "0". The item is found by a name
    /// that starts with the valve parameter's name.
    /// </summary>
    private void SetDefaultControlStatus(){
        ValvePositionParameterTable.Items.FirstOrDefault(p => p.ParameterName.StartsWith(_valvePositionParameter.Name))
            ?.ParameterValue.SetValue("0");
        
        TravelTimeParameterTable.Enable();

        // Start stays enabled when there is no accidents view, no accident at all, or only the
        // position accident. For example, accidents {18} give a count of 1, so start is enabled.
        // Accidents {18, 5} give a count of 2, so start is disabled with the accidents tooltip.
        if (
            Accidents is null
            || (Accidents.HasAccident(PositionAccidentKey) && Accidents.GetAccidentCount() == 1)
            || !HasAccidents()
        ) {
            StartButtonViewModel.Enable();
        } else {
            StartButtonViewModel.Disable(Localization.Calibration.AccidentsDisableButtonTooltip);
        }

        if (HasAccidents()) {
            ResetAccidentsButtonViewModel.Enable();
        } else {
            ResetAccidentsButtonViewModel.Disable(Localization.Calibration.NoAccidents);
        }
    }

    private void SetOfflineControlStatus() {
        string tooltip = Localization.Buttons.DeviceOfflineButtonTooltip;
            
        TravelTimeParameterTable.Disable(tooltip);
        StartButtonViewModel.Disable(tooltip);
        ResetAccidentsButtonViewModel.Disable(tooltip);
    }
    
    /// <summary>
    /// Priority is offline, then loading, then started, then default; each mode sets every control
    /// it governs, so the last call fully determines the UI state.
    /// </summary>
    private void SetControlStatus() {
        if (IsOffline()) {
            SetOfflineControlStatus();
            return;
        }
        
        if (IsLoading) {
            SetLoadingControlStatus();
        }
        else if (IsStarted) {
            SetStartedControlStatus();
        }
        else {
            SetDefaultControlStatus();
        }
    }

    private bool HasAccidents() {
        // A null Accidents makes the lifted comparison null > 0, which is false, so a missing view
        // counts as no accidents.
        return Accidents?.GetAccidentCount() > 0;
    }

    private void OnAccidentsUpdated(object? sender, EventArgs eventArgs) {
        SetControlStatus();
    }

    private void SetUpTestAccidents() {
        // A DispatcherTimer ticks once per second on the UI dispatcher and feeds
        // OnTestAccidentsTimerTick, which pushes a random accident value through
        // OnCalibrationData.
        DispatcherTimer timer = new DispatcherTimer {
            Interval = TimeSpan.FromMilliseconds(1000)
        };
        timer.Tick += OnTestAccidentsTimerTick;
        timer.Start();
    }

    /// <summary>
    /// Entry point for all incoming device data. Messages without the calibration stage parameter
    /// are ignored. The early return still releases the semaphore through the finally block.
    /// </summary>
    private async void OnCalibrationData(List<ParameterMessageModel?> parametersFromDevice) {
        try {
            await _semaphoreSlim.WaitAsync();

            var calibrationStageParameter =
                parametersFromDevice.FirstOrDefault(p => p.Name == _stageParameter.Name);
            if (calibrationStageParameter is null)
            {
                return;
            }

            // The three tables are refreshed from the full parameter list the context currently
            // holds, not only from the incoming subset.
            var parameters = DeviceContext.GetParameters();
            
            TravelTimeParameterTable.UpdateValues(parameters);
            CalibrationStageParameterTable.UpdateValues(parameters);
            ValvePositionParameterTable.UpdateValues(parameters);
            
            var accidentsParameter = DeviceContext.GetParameter(AccidentsParameterUid);
            // Accidents are taken from the device only while calibration is running; otherwise the
            // view keeps its last state.
            if (accidentsParameter is not null && IsStarted)
            {
                Accidents.Update(accidentsParameter.ParameterValueModel);
                SetControlStatus();
            }

            // The incoming parameters are merged into the device context after the tables and
            // accidents are refreshed.
            DeviceContext.UpdateParameters(parametersFromDevice);
            
            // The stage value is read as a UlongValueModel; any other model type throws here, and
            // the catch below logs it. For example, stage 4 sets the combo box to its complete
            // entry, and then StopCalibration is awaited while the semaphore is still held.
            if (((UlongValueModel)calibrationStageParameter.ParameterValueModel).TypedValue == CalibrationCompleteValue) {
                CalibrationStageParameterTable.Items
                    .FirstOrDefault(p => p.ParameterName.Equals(_stageParameter.Name))
                    ?.ParameterValue.SetValue("4");
                
                await StopCalibration();
            }
        }
        catch (Exception ex) {
            Console.WriteLine(ex);
        }
        finally {
            _semaphoreSlim.Release();
        }
    }

    #endregion

    #region Data
    
    /// <summary>
    /// Создает класс данных для кнопки на основе предоставленных параметров.
    /// </summary>
    /// <param name="command">Команда, которая будет выполняться при нажатии на кнопку.</param>
    /// <param name="text">Текст, отображаемый на кнопке.</param>
    /// <returns>
    /// Объект типа ButtonViewModel, содержащий данные.
    /// </returns>
    private ButtonViewModel CreateButtonData(
        System.Windows.Input.ICommand command,
        string text
    ) {
        // The same text goes into both of the first two constructor arguments; every button starts
        // visible and enabled.
        return new ButtonViewModel(text, text, command, visible: true, disabled: false);
    }

    /// <summary>
    /// Получает данные таблицы параметров для указанного UID параметра и обработчика события обновления параметра.
    /// </summary>
    /// <param name="parameterUid">UID параметра, для которого нужно получить данные таблицы.</param>
    /// <param name="parameterUpdatedEventHandler">Обработчик события, вызываемый при обновлении параметра.</param>
    /// <returns>Возвращает объект <see cref="ParameterTableViewModel"/> с данными таблицы параметров.</returns>
    private ParameterTableViewModel GetParameterTableData(
        string parameterUid,
        EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler)
    {
        // A parameter missing from the device yields an empty table, so callers such as
        // SendTravelTime must handle a table with no items.
        var parameter = DeviceContext.GetParameter(parameterUid);

        if (parameter is null)
        {
            return new ParameterTableViewModel([]);
        }

        // The input's change callback is wrapped so subscribers receive ParameterUpdatedEventArgs
        // carrying the parameter id together with the original event args.
        InputViewModelBase inputViewModel = _valueService.GetInputViewModel(
            parameter,
            (sender, args) => {
                parameterUpdatedEventHandler.Invoke(sender, new ParameterUpdatedEventArgs(parameter.Id, args));
            });

        // The unit of measure comes from the parameter's UOM attribute, or is empty when the
        // attribute is absent.
        var uomAttribute = parameter.GetUomAtribute();
        var uom = uomAttribute?.AttributeValueModel.GetString() ?? string.Empty;
        
        var parameterTableItemViewModel = new ParameterTableItemViewModel(
            parameter.Id,
            parameter.Name,
            parameter.FullName,
            inputViewModel,
            uom);
        
        var parameterTableItems = new List<ParameterTableItemViewModel>() {
            parameterTableItemViewModel
        };

        return new ParameterTableViewModel(parameterTableItems);
    }

    #endregion
    
    #region Actions
    
    /// <summary>
    /// Copies the edited value into the parameter model, sends it, and on an error response
    /// restores both the display and the model to the previous value. The loader is hidden whatever
    /// the response.
    /// </summary>
    private async Task SendTravelTime() {
        var travelTimeParameter = DeviceContext.GetParameter(TravelTimeParameterUid);

        if (travelTimeParameter is null) {
            return;
        }

        var travelTimeParameterViewModel = TravelTimeParameterTable.Items.FirstOrDefault();
        if (travelTimeParameterViewModel is null)
        {
            return;
        }

        var travelTimeValueModel = travelTimeParameter.ParameterValueModel;
        var travelTimeValueViewModel = travelTimeParameterViewModel.ParameterValue;
        // The model must take the UI value before SendParameter, because the write message is
        // built from ParameterValueModel.
        _valueService.SetValue(travelTimeValueModel, travelTimeValueViewModel);
        
        travelTimeParameterViewModel.ShowLoader();
        await SendParameter(travelTimeParameter,
            (messageModelBase) => {
                // Only a BaseResponseMessageModel with IsError set counts as failure here; any
                // other response type is treated as success.
                if (messageModelBase is BaseResponseMessageModel { IsError: true }) {
                    travelTimeValueViewModel.Revert();
                    _valueService.SetValue(travelTimeValueModel, travelTimeValueViewModel);
                }
                
                travelTimeParameterViewModel.HideLoader();
            });
    }
    
    /// <summary>
    /// Clears accidents with two writes to the reset parameter: first value 0, then, if that write
    /// succeeded, value 1. After both succeed, the accidents view is set to zero.
    /// </summary>
    private async Task ResetAccidents() {
        var resetAccidentsValue = 0;
        
        var resetAccidentsParameter = DeviceContext.GetParameter(ResetAccidentsParameterUid);
        if (resetAccidentsParameter == null)
        {
            return;
        }
        
        var enumParameterValue = resetAccidentsParameter.ParameterValueModel as EnumValueModel ?? new EnumValueModel();
        enumParameterValue.SetValue(resetAccidentsValue);
        
        ResetAccidentsButtonViewModel.ShowLoader();
        await SendParameter(resetAccidentsParameter,
            async (messageModelBase) => {
                // The second write is sent only if the first response is a
                // WriteParametersResultMessageModel with no error.
                if (messageModelBase is not WriteParametersResultMessageModel { IsError: false }) {
                    return;
                }

                resetAccidentsValue = 1;
                enumParameterValue.SetValue(resetAccidentsValue);

                await SendParameter(resetAccidentsParameter,
                    (resetMessageModelBase) => {
                        ResetAccidentsButtonViewModel.HideLoader();

                        if (resetMessageModelBase is not WriteParametersResultMessageModel { IsError: false }) {
                            return;
                        }

                        // A zero value clears the view locally without waiting for the next device
                        // data.
                        var resetValue = new UlongValueModel(0);
                        Accidents.Update(resetValue);
                    });
            });
    }
    
    /// <summary>
    /// Sends the end value for the start parameter as a StopCalibrationMessageModel.
    /// OnCalibrationStopped is raised first, before the IsStarted check, so subscribers hear it
    /// even when nothing is sent.
    /// </summary>
    private async Task StopCalibration() {
        OnCalibrationStopped.Invoke(this, EventArgs.Empty);

        var calibrationValueModel = _calibrationParameter.ParameterValueModel as EnumValueModel ??
            new EnumValueModel();
        calibrationValueModel.SetValue(EndCalibrationValue);
        
        var calibrationWriteParameter = new WriteParameterMessageModel(
            _calibrationParameter.Name,
            _calibrationParameter.Id,
            _calibrationParameter.ElementType,
            calibrationValueModel
        );
        
        var guid = ConfigurationMaster.Services.Extensions.MessageExtensions.GetNewMessageId();

        var parametersMessage = new StopCalibrationMessageModel(
            DeviceContext.GetDeviceId(),
            [calibrationWriteParameter],
            guid,
            WriteToDevice
        );
        
        // Controls are refreshed before the check, so they are correct even when the method
        // returns without sending.
        SetControlStatus();
        if (!IsStarted) {
            return;
        }
        
        IsLoading = true;
        // IsLoading is cleared for any response, but IsStarted drops only on a
        // BaseResponseMessageModel without an error.
        await _communicationService.SendMessage(parametersMessage, data => {
            IsLoading = false;

            if (data is BaseResponseMessageModel { IsError: false }) {
                IsStarted = false;
                SetControlStatus();
            }

            return Task.FromResult(true);
        });
    }

    /// <summary>
    /// Both events are raised at the start of StartCalibration and StopCalibration, before the
    /// message is built or sent.
    /// </summary>
    public event EventHandler<EventArgs> OnCalibrationStarted;
    public event EventHandler<EventArgs> OnCalibrationStopped;

    /// <summary>
    /// Mirrors StopCalibration in the other direction. On success, IsLoading goes true and the
    /// controls show Loading; the response clears IsLoading, hides the start loader and sets
    /// IsStarted, which switches to the started layout.
    /// </summary>
    private async Task StartCalibration() {
        OnCalibrationStarted.Invoke(this, EventArgs.Empty);
        
        var calibrationValueModel = _calibrationParameter.ParameterValueModel as EnumValueModel ??
            new EnumValueModel();
        calibrationValueModel.SetValue(StartCalibrationValue);
        
        StartButtonViewModel.ShowLoader();
        
        var calibrationWriteParameter = new WriteParameterMessageModel(
            _calibrationParameter.Name,
            _calibrationParameter.Id,
            _calibrationParameter.ElementType,
            calibrationValueModel
        );
        
        var guid = ConfigurationMaster.Services.Extensions.MessageExtensions.GetNewMessageId();

        var parametersMessage = new StartCalibrationMessageModel(
            DeviceContext.GetDeviceId(),
            [calibrationWriteParameter],
            guid,
            WriteToDevice
        );
        
        SetControlStatus();
        // A start while already started sends nothing.
        if (IsStarted)
        {
            return;
        }
        
        IsLoading = true;
        await _communicationService.SendMessage(
            parametersMessage,
            data => {
                StartButtonViewModel.HideLoader();
                IsLoading = false;

                if (data is BaseResponseMessageModel { IsError: false }) {
                    IsStarted = true;
                    SetControlStatus();
                }

                return Task.FromResult(true);
            });
    }

    /// <summary>
    /// Wraps one parameter in a WriteParametersMessageModel with a fresh message id, using its
    /// current ParameterValueModel. It sets IsLoading around the exchange.
    /// </summary>
    private async Task SendParameter(ParameterMessageModel parametersMessage, Action<MessageModelBase> callback) {
        var parameterWrite = new WriteParameterMessageModel(
            parametersMessage.Name,
            parametersMessage.Id,
            parametersMessage.ElementType,
            parametersMessage.ParameterValueModel);
        
        var parametersMessages = new List<WriteParameterMessageModel> {
            parameterWrite
        };
        
        var guid = ConfigurationMaster.Services.Extensions.MessageExtensions.GetNewMessageId();
        
        var message = new WriteParametersMessageModel(
            DeviceContext.GetDeviceId(),
            parametersMessages,
            guid,
            WriteToDevice
        );
        
        IsLoading = true;
        SetControlStatus();
        await _communicationService.SendMessage((message),
            b => {
                IsLoading = false;
                // The caller's callback runs after IsLoading is cleared and before the controls
                // are recomputed, so changes it makes, such as resetting accidents, are visible to
                // SetControlStatus.
                callback(b);
                SetControlStatus();
                
                return Task.FromResult(true);
            });
    }

    /// <summary>
    /// Builds the one-row stage table with the read-only combo box and no unit; a missing parameter
    /// gives an empty table.
    /// </summary>
    private ParameterTableViewModel GetCalibrationStageParameterTableData()
    {
        var calibrationStageParameter = DeviceContext.GetParameter(CalibrationStageParameterUid);
        if (calibrationStageParameter is null)
        {
            return new ParameterTableViewModel([]);
        }

        var inputViewModel = GetCalibrationStageEnumValue(calibrationStageParameter);

        var parameterTableItemViewModel = new ParameterTableItemViewModel(
            calibrationStageParameter.Id,
            calibrationStageParameter.Name,
            calibrationStageParameter.FullName,
            inputViewModel,
            string.Empty);
        
        var parameterTableItems = new List<ParameterTableItemViewModel>() {
            parameterTableItemViewModel
        };

        var parameterTableViewModel = new ParameterTableViewModel(parameterTableItems);

        return parameterTableViewModel;
    }

    /// <summary>
    /// Maps stage codes 0 to 4 to localized labels; code 4 is CalibrationCompleteValue. A value
    /// model that is not a UlongValueModel counts as 0, shown as "-". The box is both non-editable
    /// and disabled.
    /// </summary>
    private InputViewModelBase GetCalibrationStageEnumValue(ParameterMessageModel calibrationStageParameter) {
        var valueModelBase =
            calibrationStageParameter.ParameterValueModel as UlongValueModel ?? new UlongValueModel(0);

        var comboboxViewModel = new ComboBoxViewModel(new Dictionary<int, string> {
            { 0, "-" },
            { 1, Localization.Calibration.GoToStartPosition },
            { 2, Localization.Calibration.MovingDown },
            { 3, Localization.Calibration.MovingUp },
            { 4, Localization.Calibration.CalibrationСomplete }
        }, (int)valueModelBase.TypedValue, isEditable: false);
        
        comboboxViewModel.Disable(string.Empty);
        return comboboxViewModel;
    }
    #endregion

    /// <summary>
    /// Each tick stores a random number from GetRandomInt(0, 100) in the accidents parameter, if
    /// its value is a UlongValueModel, and then passes a list holding only that parameter to
    /// OnCalibrationData.
    /// </summary>
    private void OnTestAccidentsTimerTick(object? sender, EventArgs eventArgs) {
        var accidentsRandom = DeviceContext.GetParameter(AccidentsParameterUid);

        if (accidentsRandom is null) {
            return;
        }

        switch (accidentsRandom.ParameterValueModel) {
            case UlongValueModel ulongValueModel:
                ulongValueModel.SetValue(ConfigurationMaster.Services.Extensions.RandomExtensions.GetRandomInt(0, 100));
                break;
            default:
                break;
        }

        OnCalibrationData([accidentsRandom]);
    }
}
