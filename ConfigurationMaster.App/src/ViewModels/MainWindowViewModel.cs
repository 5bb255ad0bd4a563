/*
 * Drives the main wizard window. It starts the communication channel, and when a configure message
 * arrives it parses the device's JSON configuration, loads it into the wizard root and asks the
 * title page which mode to run. The chosen block's steps become tabs, each backed by a tab content
 * view model kept in a dictionary keyed by step id. Edits flow from the tab contents into the
 * device context, and wizard logic re-evaluates which tabs are visible. RefreshButtons then
 * rebuilds the bottom buttons from the selected step's options, and device data messages switch
 * online state and tab availability.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Avalonia.VisualTree;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Models.ButtonParameter;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Models.EventArgs.Tab;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.Services.ParameterValue;
using ConfigurationMaster.App.Services.Tabs;
using ConfigurationMaster.App.ViewModels.ParameterList;
using ConfigurationMaster.App.ViewModels.TitlePage;
using ConfigurationMaster.App.ViewModels.Tabs;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation;
using ConfigurationMaster.ConfigurerIntegration;
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.JsonParser;
using ConfigurationMaster.JsonParser.Model;
using ConfigurationMaster.Model;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.DeviceData;
using ConfigurationMaster.Model.Communication.Values;
using ConfigurationMaster.Model.Communication.WriteParameters;
using ConfigurationMaster.Services;
using ConfigurationMaster.Services.Extensions;
using ReactiveUI;
using Button = ConfigurationMaster.Model.Button;

namespace ConfigurationMaster.App.ViewModels;

public class MainWindowViewModel : WindowViewModelBase
{
    private const string ClassName = nameof(MainWindowViewModel);
    /// <summary>
    /// Guards _isCalibrationStarted, which is set from calibration start and stop events and read
    /// by RefreshButtons.
    /// </summary>
    private readonly object _calibrationSync = new();
    /// <summary>
    /// Whether the calibration tab's start and stop events are already subscribed for the current
    /// set of tabs; SetActiveBlock resets it to false.
    /// </summary>
    private bool _isCalibrationSigned;
    /// <summary>
    /// While true, RefreshButtons returns at once, so the button layout set by
    /// UpdateTabsOnCalibration stays in place during calibration.
    /// </summary>
    private bool _isCalibrationStarted;
    private readonly IParametersExportService _parametersExportService;
    private readonly IDialogService _dialogService;
    private readonly IDeviceContext _deviceContext;
    private readonly ICommunicationService _communicationService;
    private bool _isError;
    private readonly WizardRoot _wizardRoot;
    /// <summary>
    /// The step of the active block that has a tree; its tree children are the tabs, and
    /// OnParameterChanged and RefreshButtons use it to pick which tree tab is shown.
    /// </summary>
    private Step? _treeStep;
    private TabContentViewModelBase _currentTabContent;
    private double _mainWindowOpacity;
    /// <summary>
    /// Maps each button type to the handler that OnButtonPressed runs; a pressed type missing from
    /// this map does nothing.
    /// </summary>
    private readonly Dictionary<MainContentButtonType, ICommand> _buttonCommands;
    private readonly ITabService _tabService;
    /// <summary>
    /// Passed by the Writing button; Finish passes false instead when it sends the same kind of
    /// message.
    /// </summary>
    private const bool WriteToDevice = true;
    private readonly TitlePageViewModel _titlePageViewModel;
    private readonly IValueService _valueService;
    /// <summary>
    /// Serializes the hide, enable and show sequence in RefreshButtons, which runs from tab
    /// selection, parameter edits and device data messages.
    /// </summary>
    private readonly object _refreshButtonsSync = new();

    public DeviceViewModel DeviceViewModel { get; }

    public Thickness MainContentPadding { get; } = ControlConstants.MainContentPadding;

    private string _configurationFilePath = string.Empty;
    public Interaction<TitlePageViewModel, string> TitlePageInteraction { get; } = new();
        
    public Interaction<Point, System.Reactive.Unit> BringToFrontInteraction { get; }

    public ErrorMessageViewModel ErrorMessageViewModel { get; }
        
    private bool IsError
    {
        get => _isError;
        set => this.RaiseAndSetIfChanged(ref _isError, value);
    }
        
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SwitchDeviceCommand { get; }

    private string _switchDeviceButtonText = "online";
    public string SwitchDeviceButtonText
    {
        get => _switchDeviceButtonText;
        set => this.RaiseAndSetIfChanged(ref _switchDeviceButtonText, value);
    }

    public static Thickness MainContentBorderThickness { get; } = ControlConstants.MainContentBorderThickness;
    public TabsViewModel Tabs { get; }

    private Block _activeBlock;
    /// <summary>
    /// Tab contents keyed by tab id, which is the step id for real blocks; SetActiveBlock clears
    /// and refills it.
    /// </summary>
    private readonly Dictionary<Guid, TabContentViewModelBase> _tabContentViewModels = new();

    internal TabContentViewModelBase CurrentTabContent
    {
        get => _currentTabContent;
        private set => this.RaiseAndSetIfChanged(ref _currentTabContent, value);
    }

    public double MainWindowOpacity
    {
        get => _mainWindowOpacity;
        set => this.RaiseAndSetIfChanged(ref _mainWindowOpacity, value);
    }

    public MainContentButtonsViewModel Buttons { get; }

    public MainWindowViewModel(
        IParametersExportService parametersExportService,
        IDialogService dialogService,
        ICommunicationService communicationService,
        IDeviceContext deviceContext,
        IInMessageService messageService,
        WizardRoot wizardRoot
    )
    {
        // The button text follows the bool returned by SwitchDevice: true gives "offline", false
        // gives "online".
        SwitchDeviceCommand = ReactiveCommand.Create(() =>
        {
            SwitchDeviceButtonText = messageService.SwitchDevice() ? "offline" : "online";
        });
        _titlePageViewModel = new TitlePageViewModel();
        _parametersExportService = parametersExportService;
        _dialogService = dialogService;
        _deviceContext = deviceContext;
        _wizardRoot = wizardRoot;
        _valueService = ServiceInjector.GetService<IValueService>();
        WindowCaption = Controls.ConfigurationMaster;
        _communicationService = communicationService;

        // A lost connection ends the process with exit code 0 and shows no confirmation.
        _communicationService.OnDisconnected += (sender, args) =>
        {
            Environment.Exit(0);
        };
        _tabService = ServiceInjector.GetService<ITabService>();
        DeviceViewModel = new DeviceViewModel();
        ErrorMessageViewModel = new ErrorMessageViewModel();
        _buttonCommands = new()
        {
            [MainContentButtonType.Writing] = ReactiveCommand.CreateFromTask<ButtonParameterBase>(SendValuesToDevice),
            [MainContentButtonType.Cancel] = ReactiveCommand.CreateFromTask<ButtonParameterBase>(Close),
            [MainContentButtonType.Graph] = ReactiveCommand.CreateFromTask<ButtonParameterBase>(SendOpenChart),
            [MainContentButtonType.Previous] = ReactiveCommand.CreateFromTask<ButtonParameterBase>(PreviousTab),
            [MainContentButtonType.Next] = ReactiveCommand.CreateFromTask<ButtonParameterBase>(NextTab),
            [MainContentButtonType.Default] = ReactiveCommand.CreateFromTask<ButtonParameterBase>(DefaultValues),
            [MainContentButtonType.Finish] = ReactiveCommand.CreateFromTask<ButtonParameterBase>(Finish),
            [MainContentButtonType.Export] = ReactiveCommand.CreateFromTask<ButtonParameterBase>(Export)
        };        
        
        // Buttons start hidden; RefreshButtons shows them once a tab is selected.
        Buttons = new MainContentButtonsViewModel(OnButtonPressed);
        Buttons.HideButtons();

        Tabs = new TabsViewModel(OnTabSelected);
        // Registers the incoming message handlers; configuration only arrives through the
        // Configure message handled by DeviceReceived.
        StartCommunication();
        SetConfirmClose(true);
        BringToFrontInteraction = new Interaction<Point, System.Reactive.Unit>();
    }

    /// <summary>
    /// Handler for the Default button; it completes with true and changes no values.
    /// </summary>
    private static Task<bool> DefaultValues(ButtonParameterBase parameter)
    {
        return Task.FromResult(true);
    }

    private Task<bool> PreviousTab(ButtonParameterBase parameter)
    {
        Tabs.SelectPrevTab();

        return Task.FromResult(true);
    }
        
    private Task<bool> NextTab(ButtonParameterBase parameter)
    {
        Tabs.SelectNextTab();

        return Task.FromResult(true);
    }

    private Task Close(ButtonParameterBase parameter)
    {
        return Close();
    }

    /// <summary>
    /// Offers a save dialog whose suggested name is the device name, an underscore and the current
    /// tab name. The chosen extension picks the format: .png renders the tab's controls with three
    /// header lines, .csv writes the tab's parameters, and any other extension writes nothing. A
    /// cancelled dialog returns null and skips everything.
    /// </summary>
    private async Task Export(ButtonParameterBase parameter)
    {
        var filePath = await _dialogService.ShowSaveFileDialogAsync("Экспорт параметров", DeviceViewModel.Name + "_" + _currentTabContent.TabName);
        if (filePath is not null && CurrentTabContent is not null)
        {
            var extension = Path.GetExtension(filePath);
            if (extension.Equals(".png", StringComparison.OrdinalIgnoreCase))
            {
                var filePathList = new List<string>()
                {
                    $"Имя: {DeviceViewModel.Name}",
                    $"Адрес:{DeviceViewModel.Address}",
                    $"Номер: {DeviceViewModel.Number}"
                };
                RenderTargetBitmap itemToRender = await CurrentTabContent.ContentControls.RenderToBitmap(filePathList);
                await _parametersExportService.ExportToPng(filePath, itemToRender);
            }
            else if (extension.Equals(".csv", StringComparison.OrdinalIgnoreCase))
            {
                var parameters = CurrentTabContent.GetParametersForExport();
                // Rows are inserted at index 0 in reverse order, so the file starts with name,
                // address, number and a blank row, then the tab's parameters.
                parameters.Insert(0, new ParameterExportModel(null, string.Empty, string.Empty));
                // The number is written wrapped in single quotes, for example 42 becomes '42'.
                parameters.Insert(0, new ParameterExportModel(null, "Номер", "'"+DeviceViewModel.Number+"'"));
                parameters.Insert(0, new ParameterExportModel(null, "Адрес", DeviceViewModel.Address));
                parameters.Insert(0, new ParameterExportModel(null, "Имя", DeviceViewModel.Name));
                await _parametersExportService.ExportToCsv(filePath, parameters);
            }

            // The lambda runs once per content control, and each run narrows that control's
            // top-level window by 0.1, so a tab with three controls ends up 0.3 narrower.
            CurrentTabContent.ContentControls.ForEach(async control =>
            {
                var window = (Avalonia.Controls.TopLevel)control!.GetVisualRoot()!;
                window.Width -= 0.1;
            });
        }
    }
    
    private Task Close()
    {
        CloseCommand.Execute(System.Reactive.Unit.Default);
        return Task.CompletedTask;
    }
        
    /// <summary>
    /// The button parameter is built at the moment of the press, so Writing and Finish carry the
    /// changed parameters as they are right then.
    /// </summary>
    private void OnButtonPressed(object sender, MainContentButtonEventArgs e)
    {
        if (_buttonCommands.TryGetValue(e.MainContentButtonType, out var command))
        {
            var parameter = GetButtonParameter(e.MainContentButtonType);
            command.Execute(parameter);
        }
    }
        
    /// <summary>
    /// Collects the wizard parameters marked as changed and keeps the first one for each
    /// communication Uid, so two wizard parameters bound to one device parameter produce a single
    /// message. For each, the matching device context parameter gets the selected option's text if
    /// there is one, otherwise the raw value. It then becomes a write message built from that
    /// parameter's name, id and element type. Parameters with a null Value are left out. The
    /// null-forgiving operator assumes every Uid exists in the device context.
    /// </summary>
    private List<WriteParameterMessageModel> GetChangedParameterMessages()
    {
        var changedParameters = _wizardRoot.GetAllParameters()
            .Where(p => p.IsChanged)
            .DistinctBy(p => p.Com.Uid)
            .ToList();

        List<WriteParameterMessageModel> parametersMessages = new();
        foreach (var changedParameter in changedParameters)
        {
            var parameterMessage = _deviceContext.GetParameter(changedParameter.Com.Uid)!;
            var valueMessageModel = parameterMessage.ParameterValueModel;
            if (changedParameter.Value != null)
            {
                valueMessageModel
                    .SetValue(changedParameter.SelectedOption != null
                        ? changedParameter.SelectedOption.ToString()!
                        : changedParameter.Value);
                var parameterValue =
                    new WriteParameterMessageModel(parameterMessage.Name, parameterMessage.Id,
                        parameterMessage.ElementType, valueMessageModel);
                parametersMessages.Add(parameterValue);
            }
        }

        return parametersMessages;
    }

    private ButtonParameterBase GetButtonParameter(MainContentButtonType buttonType)
    {
        switch (buttonType)
        {
            case MainContentButtonType.Writing:
                return new SendValuesButtonParameter(GetChangedParameterMessages());
            case MainContentButtonType.Graph:
                // With no current tab the chart request carries an empty id set; each press gets a
                // fresh message id.
                var parameters = _currentTabContent?.GetParameterIds() ?? new HashSet<Guid>();
                var id = Guid.NewGuid();
                return new OpenChartButtonParameter(new OpenChartMessageModelModel(parameters, id));
            case MainContentButtonType.Cancel:
                return new CancelButtonParameter();
            case MainContentButtonType.Finish:
                return new FinishButtonParameter(GetChangedParameterMessages());
        }

        // Types without a dedicated parameter, such as Previous, Next, Default and Export, get a
        // base parameter that carries only the button type.
        return new ButtonParameterBase(buttonType);
    }

    /// <summary>
    /// Sends any changed parameters with writeToDevice false, then moves on according to the
    /// selected tab's finish type. Finish2 switches to the next block. Finish3 returns to the title
    /// page. Anything else closes without the close confirmation.
    /// </summary>
    private async Task Finish(ButtonParameterBase buttonParameterBase)
    {
        if (buttonParameterBase is not FinishButtonParameter finishButtonParameter)
        {
            return;
        }
        var parameters = finishButtonParameter.Parameters;

        // With no changes the loader is never shown, and the method goes straight to the finish
        // decision.
        if (parameters.Count != 0)
        {
            Buttons.ShowButtonLoader(MainContentButtonType.Finish);
            Buttons.DisableButton(MainContentButtonType.Finish, Localization.Buttons.Sending);

            // The send is awaited before the finish branch runs, so the block switch or close
            // follows the send call.
            await SendParameters(parameters,
                result =>
                {
                    Buttons.HideButtonLoader(MainContentButtonType.Finish);
                    Buttons.EnableButton(MainContentButtonType.Finish);
                },
                false);
        }

        var selectedTabId = Tabs.GetSelectedTabId();
        var nextBlock = _wizardRoot.GetNextBlock(selectedTabId);
        switch (_wizardRoot.GetFinishType(selectedTabId))
        {
            // When Finish2 has no next block, this case fails and the default branch closes the
            // window.
            case FinishType.Finish2 when nextBlock is not null:
                _activeBlock = nextBlock;
                SetActiveBlock(nextBlock);
                break;
            case FinishType.Finish3:
                await SelectMode();
                break;
            case FinishType.Finish1:
            default:
                SetConfirmClose(false);
                await Close();
                break;
        }
    }

    /// <summary>
    /// Shows the loader on the Writing button and disables it until the send callback restores it.
    /// </summary>
    private async Task SendValuesToDevice(ButtonParameterBase parameter)
    {
        if (parameter is not SendValuesButtonParameter sendValuesButtonParameter)
        {
            return;
        }
        var parameters = sendValuesButtonParameter.ChangedParameters;

        Buttons.ShowButtonLoader(MainContentButtonType.Writing);
        Buttons.DisableButton(MainContentButtonType.Writing, Localization.Buttons.Sending);

        await SendParameters(parameters,
            result =>
            {
                Buttons.HideButtonLoader(MainContentButtonType.Writing);
                Buttons.EnableButton(MainContentButtonType.Writing);
            },
            WriteToDevice);
    }

    /// <summary>
    /// An empty list returns before anything is sent, so no callback runs. Otherwise one message
    /// carries all parameters, tagged with the device id and a new message id. The callback gets
    /// the reply and always reports true.
    /// </summary>
    private async Task SendParameters(List<WriteParameterMessageModel> parametersMessages,
        Action<MessageModelBase> callback, bool writeToDevice)
    {
        if (parametersMessages.Count == 0)
        {
            return;
        }
        
        var parameters = new WriteParametersMessageModel(_deviceContext.GetDeviceId(), parametersMessages,
            MessageExtensions.GetNewMessageId(), writeToDevice);
        await _communicationService.SendMessage(
            parameters,
            result =>
            {
                callback(result);

                return Task.FromResult(true);
            });
    }

    /// <summary>
    /// Sends the chart request built at press time and restores the Graph button when the reply
    /// callback runs.
    /// </summary>
    private async Task SendOpenChart(ButtonParameterBase parameter)
    {
        if (parameter is not OpenChartButtonParameter openChartButtonParameter)
        {
            return;
        }
        var openChartMessage = openChartButtonParameter.OpenChartMessageModelModel;

        Buttons.ShowButtonLoader(MainContentButtonType.Graph);
        Buttons.DisableButton(MainContentButtonType.Graph, Localization.Buttons.Sending);

        await _communicationService.SendMessage(
            openChartMessage,
            data =>
            {
                Console.WriteLine(data);
                Buttons.HideButtonLoader(MainContentButtonType.Graph);
                Buttons.EnableButton(MainContentButtonType.Graph);
                return Task.FromResult(true);
            });
    }

    private void StartCommunication()
    {
        // Each incoming message type is routed to one handler; each handler checks the concrete
        // model type and ignores any other.
        var listenChannelSettings = new ListenChannelSettings(new()
        {
            [MessageType.CloseApp] = ConfigurerClosed,
            [MessageType.Configure] = DeviceReceived,
            [MessageType.DeviceData] = DeviceDataReceived,
            [MessageType.ConfigurationMasterPosition] = ConfigurerPosition,
        });

        _communicationService.Start(listenChannelSettings);
    }

    /// <summary>
    /// Pushes device data into every tab content. The Measure status counts as offline: it disables
    /// the title page buttons that the wizard marks for offline devices and disables the
    /// calibration and manipulation tabs. Any other status counts as online and enables the title
    /// page buttons, the offline-marked tabs and those two tabs. The title page is marked loaded
    /// either way.
    /// </summary>
    private void DeviceDataReceived(object? sender, MessageModelBase inMessageModelBase)
    {
        if (inMessageModelBase is not DeviceDataModel deviceDataModel)
        {
            return;
        }
        foreach (var tabContentViewModel in _tabContentViewModels.Values)
        {
            tabContentViewModel.SetDeviceData(deviceDataModel);
        }

        var disabledOnOfflineButtonTooltip = Localization.Buttons.DeviceOfflineButtonTooltip;
        var disabledOnOfflineDeviceTabIds = _wizardRoot.GetDisabledOnOfflineDeviceTabIds();
        var disabledOnOfflineDeviceTitlePageButtons = _wizardRoot.GetDisabledOnOfflineDeviceTitlePageButtons();
        switch (deviceDataModel.DeviceStatus)
        {
            case DeviceStatus.Measure:
                DeviceViewModel.SetOffline();
                _titlePageViewModel.DisableButtons(disabledOnOfflineDeviceTitlePageButtons, disabledOnOfflineButtonTooltip);
                break;
            default:
                DeviceViewModel.SetOnline();
                _titlePageViewModel.EnableButtons(disabledOnOfflineDeviceTitlePageButtons);
                Tabs.EnableTabByIds(disabledOnOfflineDeviceTabIds);
                break;
        }
        _titlePageViewModel.IsLoaded = true;

        // Lookups go by exact runtime type, so a subclass of these tab content types is not
        // matched.
        if (_tabContentViewModels.Any())
        {
            var calibrationTab = _tabContentViewModels.FirstOrDefault(tc => tc.Value.GetType() == typeof(CalibrationTabContentViewModel));
            if (calibrationTab.Value != null)
            {
                if (deviceDataModel.DeviceStatus == DeviceStatus.Measure)
                {
                    Tabs.DisableTabById(calibrationTab.Value.TabId, disabledOnOfflineButtonTooltip);
                }
                else
                {
                    Tabs.EnableTabById(calibrationTab.Value.TabId);
                }
            }

            var manipulationTab = _tabContentViewModels.FirstOrDefault(tc =>
                tc.Value.GetType() == typeof(ManipulationTabContentViewModel));
            if (manipulationTab.Value != null)
            {
                if (deviceDataModel.DeviceStatus == DeviceStatus.Measure)
                {
                    Tabs.DisableTabById(manipulationTab.Value.TabId, disabledOnOfflineButtonTooltip);
                }
                else
                {
                    Tabs.EnableTabById(manipulationTab.Value.TabId);
                }
            }
        }
            
        RefreshButtons();
    }
        
    /// <summary>
    /// Handles a configure message. It prefers the path in the message and falls back to
    /// AppContext.BaseDirectory/DeviceFiles/&lt;DeviceName&gt;/&lt;DeviceName&gt;.json when that
    /// file does not exist. Any exception in parsing, loading or mode selection shows the error
    /// panel. The window opacity is reset in every case.
    /// </summary>
    private async void DeviceReceived(object? sender, MessageModelBase inMessageModelBase)
    {
        try
        {
            if (inMessageModelBase is not ConfigureDeviceMessageModel configureDeviceMessageModel)
            {
                return;
            }

            _configurationFilePath = configureDeviceMessageModel.ConfigurationFilePath;

            if (!File.Exists(_configurationFilePath))
            {
                _configurationFilePath = Path.Combine(AppContext.BaseDirectory, "DeviceFiles", configureDeviceMessageModel.DeviceName, configureDeviceMessageModel.DeviceName + ".json");
            }

            var jsonFileParser = new JsonParser.JsonParser(_configurationFilePath);
            // A file that fails to parse has no title page to show, so it ends in the error panel.
            var jsonRoot = jsonFileParser.Parse()
                           ?? throw new InvalidDataException($"Cannot read the configuration file {_configurationFilePath}");
            var parametersFilePath = _configurationFilePath.Replace(".json", "") + "_loc.json";
            _wizardRoot.Load(configureDeviceMessageModel, jsonRoot, parametersFilePath);
            // A repeated configuration replaces the handler instead of adding it again.
            _wizardRoot.OnParameterChanged -= OnParameterChanged;
            _wizardRoot.OnParameterChanged += OnParameterChanged;
            ErrorMessageViewModel.Hide();
            IsError = false;
            DeviceViewModel.UpdateData(configureDeviceMessageModel);
            _deviceContext.Update(configureDeviceMessageModel.Parameters, configureDeviceMessageModel.DeviceId, _configurationFilePath);
            _titlePageViewModel.IsLoaded = true;
            // Mode selection runs on the UI thread because it shows the title page and builds
            // tabs.
            await Dispatcher.UIThread.InvokeAsync(SelectMode);
        }
        catch(Exception ex)
        {
            MainWindowOpacity = 1.0;
            ErrorMessageViewModel.Show(ex);
            IsError = true;
        }
        finally
        {
            WindowOpacity = 1.0;
        }
    }

    /// <summary>
    /// Reacts to wizard parameter changes once the title page is loaded. It runs the tree step's
    /// logic, refreshes the total tab with the active block, and sets each tab's visibility from
    /// its parameters and the tree selection. It ends by rebuilding the buttons.
    /// </summary>
    private void OnParameterChanged(object? sender, EventArgs e)
    {
        if (!_titlePageViewModel.IsLoaded)
        {
            return;
        }

        if (_treeStep is not null)
        {
            // The handler is detached while the logic runs, so parameter changes made by the logic
            // do not re-enter this method. The finally block reattaches it even when the logic
            // throws.
            void LogicAction() => _wizardRoot.ExecuteLogic(_treeStep);

            try
            {
                _wizardRoot.OnParameterChanged -= OnParameterChanged;
                LogicAction();
            }
            finally
            {
                _wizardRoot.OnParameterChanged += OnParameterChanged;
            }
        }
            
        var totalTabContent = _tabContentViewModels.FirstOrDefault(tc => tc.Value.GetType() == typeof(TotalTabContentViewModel)).Value as TotalTabContentViewModel; // это некрасиво
        totalTabContent?.UpdateParameters(_activeBlock);

        foreach (var tabContentViewModel in _tabContentViewModels)
        {
            // Only default tab contents take part in visibility; other content types keep their
            // current visibility.
            if (tabContentViewModel.Value is not DefaultTabContentViewModel defaultTabContent)
            {
                continue;
            }

            if (tabContentViewModel.GetType() != typeof(TotalTabContentViewModel)
                && defaultTabContent.Parameters.All(p => !p.IsActive))
            {
                // A tab content whose parameters are all inactive is hidden, and any other is
                // shown; the tree check below can then override that choice.
                Tabs.HideTab(tabContentViewModel.Key);
            }
            else
            {
                Tabs.ShowTab(tabContentViewModel.Key);
            }

            if (_treeStep is not null)
            {
                // A block with a tree needs a selected tree entry; without one this throws out of
                // the event handler.
                if (_treeStep.SelectedStep == null)
                    throw new Exception("SelectedStep is not selected");

                var selectedStep = _treeStep.Tree[_treeStep.SelectedStep];

                // For tabs that belong to the tree, only the tab of the selected tree entry stays
                // visible, whatever its parameters say.
                if (_treeStep.Tree.Select(s => s.Value.Id).Contains(defaultTabContent.Step.Id))
                {
                    if (defaultTabContent.Step == selectedStep)
                    {
                        Tabs.ShowTab(tabContentViewModel.Key);
                    }
                    else
                    {
                        Tabs.HideTab(tabContentViewModel.Key);
                    }
                }
            }
        }

        RefreshButtons();
    }

    /// <summary>
    /// Hides the main window by setting opacity to 0 and shows the title page with close
    /// confirmation off while waiting. An empty or null answer leaves the current tabs as they are.
    /// A chosen mode switches to its block and turns confirmation back on. The finally block
    /// restores opacity even when the user picks nothing.
    /// </summary>
    private async Task SelectMode()
    {
        try
        {
            SetOpacity(0);
            _titlePageViewModel.Show();
            SetConfirmClose(false);
            var selectedMode = await TitlePageInteraction.Handle(_titlePageViewModel) ?? string.Empty;
            if (selectedMode.IsEmpty())
            {
                return;
            }

            SetConfirmClose(true);
            // Block names are trimmed and lower-cased before the compare, but the mode is used as
            // it comes. For example mode "setup" matches block " Setup ". When nothing matches, an
            // empty block with no steps is created, which leaves the window with no tabs.
            var block = _wizardRoot.Blocks.FirstOrDefault(x=>x.Name.Trim().ToLower().Equals(selectedMode)) 
                        ?? new Block(_wizardRoot, selectedMode, new() { BlockName = new(), Options = new(), Steps = new() { StepsDictionary = new() } });
            _activeBlock = block;
            SetActiveBlock(block);
        }
        catch (Exception ex)
        {
            MainWindowOpacity = 1.0;
            IsError = true;
            ErrorMessageViewModel.Show(ex);
        }
        finally
        {
            SetOpacity(1);
        }
    }

    /// <summary>
    /// Builds the caption for a tab id, for example "Calibration: Zero". When a title page button's
    /// function equals the block name, ignoring case and surrounding spaces, the caption uses that
    /// button's name and the trimmed tab name. Otherwise it uses the block name and the untrimmed
    /// tab name. A tab in no block keeps the plain application caption.
    /// </summary>
    private string CalculateWindowCaption(Guid tabId)
    {
        var result = Controls.ConfigurationMaster;
        var blockModel = _wizardRoot.Blocks.FirstOrDefault(b => b.Steps.Any(x => x.Id.Equals(tabId)));
        if (blockModel is null)
        {
            return result;
        }

        var tabName = blockModel.Steps.FirstOrDefault(x => x.Id.Equals(tabId))?.Name ?? string.Empty;

        var blockName = blockModel.Name;
        var titlePageMode = _wizardRoot.TitlePage.Modes.FirstOrDefault(x=>x.Buttons.Any(b=>b.Function.Trim().ToLower().Equals(blockName.Trim().ToLower())));
        if (titlePageMode is null)
        {
            result = blockName + ": " + tabName;
        }
        else
        {
            var button = titlePageMode.Buttons.FirstOrDefault(b => b.Function.Trim().ToLower().Equals(blockName.Trim().ToLower()));
            if (button is not null)
            {
                result = button.Name + ": " + tabName.Trim();
            }
        }

        return result;
    }
    
    /// <summary>
    /// Fills five tabs named "Tab 0" to "Tab 4" with fresh ids. Tab 1 gets calibration content, tab
    /// 2 gets manipulation content and the rest get default content. It then selects the first tab.
    /// </summary>
    private void SetTestBlock()
    {
        Tabs.Clear();
        for (int i = 0; i <= 4; i++)
        {
            var name = $"Tab {i}";
            var id = Guid.NewGuid();
            Tabs.AddTab(name, name, id);
            var tabType = TabContentType.Default;
            if ( i == 1)
                tabType = TabContentType.Сalibration;
            else if ( i == 2)
                tabType = TabContentType.Manipulation;
            
            var tabContentViewModel = _tabService.GetTabContent(id, name, _deviceContext, tabType, OnParameterUpdated, null);
            if (!_tabContentViewModels.TryAdd(id, tabContentViewModel))
            {
                _tabContentViewModels[id] = tabContentViewModel;
            }
        }
        
        Tabs.SelectFirstTab();
    }

    /// <summary>
    /// Rebuilds all tabs for a block. Steps with the same name keep only the first. A step with a
    /// tree contributes its tree children as tabs instead of itself, and the last such step becomes
    /// _treeStep. Selecting the first tab then fires OnTabSelected for the new contents.
    /// </summary>
    private void SetActiveBlock(Block block)
    {
        var steps = block.Steps.DistinctBy(s => s.Name);

        Tabs.Clear();
        // Contents must be cleared together with the tabs, since tab selection looks contents up
        // by tab id and would throw for a missing one.
        _tabContentViewModels.Clear();
        // The new tabs' calibration events get subscribed on the next tab selection.
        _isCalibrationSigned = false;
        // A block without a tree step leaves none, so no tree of an earlier block is kept.
        _treeStep = null;
        foreach (var step in steps)
        {
            var captureStep = step;

            if (step.Tree.Count != 0)
            { //Если это Т.е. есть дерево запускаем добавление вкладок дерева
                _treeStep = step;
                foreach (var s in step.Tree.Values)
                {
                    AddTab(s);
                }

                continue;
            }

            AddTab(captureStep);
        }

        Tabs.SelectFirstTab();
    }

    /// <summary>
    /// Adds a tab labelled with the step name and stores its content under the step id. A repeated
    /// id replaces the stored content.
    /// </summary>
    private void AddTab(Step step)
    {
        var name = step.Name;
        Tabs.AddTab(name, name, step.Id);

        var tabContentViewModel = _tabService.GetTabContent(_deviceContext, step, OnParameterUpdated, _wizardRoot);
        if (!_tabContentViewModels.TryAdd(step.Id, tabContentViewModel))
        {
            _tabContentViewModels[step.Id] = tabContentViewModel;
        }
    }
        
    /// <summary>
    /// Copies every changed value of the current tab into the matching device context parameter
    /// through the value service. Ids the context does not know are skipped, and a null current tab
    /// copies nothing. It then rebuilds the buttons, so Writing and Default follow the new changed
    /// count.
    /// </summary>
    private void OnParameterUpdated(object? sender, ParameterUpdatedEventArgs parameterUpdatedEventArgs)
    {
        var changedParameters =
            _currentTabContent?.GetChangedParameters()
            ?? new List<ParameterViewModel>();

        foreach (var changedParameter in changedParameters)
        {
            var parameter = _deviceContext.GetParameter(changedParameter.ParameterId);
            if (parameter is not null)
            {
                _valueService.SetValue(parameter.ParameterValueModel, changedParameter.ParameterValue);
            }
        }

        RefreshButtons();
    }

    /// <summary>
    /// Rebuilds the button bar. Writing and Default are enabled only when the device is online and
    /// the device context has changes, and Cancel shows whenever a manipulation tab exists. With a
    /// selected tab, everything is hidden again and the selected step's option buttons decide what
    /// shows; tree tabs use the tree step's options. Returns inside the lock skip the last-tab
    /// check at the end.
    /// </summary>
    private void RefreshButtons()
    {
        lock (_calibrationSync)
        {
            if (_isCalibrationStarted)
            {
                return;
            }
        }

        lock (_refreshButtonsSync)
        {
            Buttons.HideButtons();

            var selectedTabId = Tabs.GetSelectedTabId();
                
            if (DeviceViewModel.IsOnline)
            {
                Buttons.EnableButton(MainContentButtonType.Writing);
            }
            else
            {
                Buttons.DisableButton(MainContentButtonType.Writing, Localization.Buttons.DeviceOfflineButtonTooltip);
            }

            if (_deviceContext.GetChangedParameters().Count > 0 && DeviceViewModel.IsOnline)
            {
                Buttons?.EnableButton(MainContentButtonType.Writing);
                Buttons?.EnableButton(MainContentButtonType.Default);
            }
            else
            {
                Buttons?.DisableButton(MainContentButtonType.Writing,
                    Localization.Buttons.NoChangedParameters);
                Buttons?.DisableButton(MainContentButtonType.Default,
                    Localization.Buttons.NoChangedParameters);
            }

            var manipulationTab = _tabContentViewModels.FirstOrDefault(tc =>
                tc.Value.GetType() == typeof(ManipulationTabContentViewModel));
            if (manipulationTab.Value != null)
            {
                Buttons?.ShowButton(MainContentButtonType.Cancel);
                Buttons?.EnableButton(MainContentButtonType.Cancel);
            }

            if (!selectedTabId.HasValue)
            {
                return;
            }

            var step = _wizardRoot.GetStepById(selectedTabId.Value);
            Buttons?.HideButtons();

            if (step.ParentTreeNumber != null && _treeStep != null)
            {
                step = _treeStep;
            }

            // A step with no option buttons leaves every button hidden, and the return also skips
            // the last-tab Finish below.
            if (step.Options?.Buttons == null || step.Options.Buttons.Count == 0)
            {
                return;
            }

            foreach (Button stepOptionsButton in step.Options?.Buttons)
            {
                // Functions are matched by prefix, ignoring case. "finish..." shows Finish,
                // "default..." and "graph..." show nothing, and any other function must parse as a
                // MainContentButtonType name, or Enum.Parse throws.
                if (stepOptionsButton.Function.StartsWith("finish", StringComparison.CurrentCultureIgnoreCase))
                {
                    Buttons?.ShowButton(MainContentButtonType.Finish);
                }
                else if (!stepOptionsButton.Function.StartsWith("default", StringComparison.CurrentCultureIgnoreCase) 
                         && !stepOptionsButton.Function.StartsWith("graph", StringComparison.CurrentCultureIgnoreCase))
                {
                    MainContentButtonType buttonType
                        = (MainContentButtonType)Enum.Parse(typeof(MainContentButtonType),
                            stepOptionsButton.Function, true);
                    Buttons?.ShowButton(buttonType);
                }
            }
        }

        // On the last tab, Next is swapped for Finish whatever the step options say.
        if (this.Tabs.IsLastTabSelected())
        {
            Buttons?.HideButton(MainContentButtonType.Next);
            Buttons?.ShowButton(MainContentButtonType.Finish);
        }
    }

    /// <summary>
    /// With enable false, marks calibration as running, disables every tab except the calibration
    /// tab with a processing tooltip, and hides Previous and Next. With enable true, it reverses
    /// all three steps. When there is no calibration tab, the compare is against null and every tab
    /// is affected.
    /// </summary>
    private void UpdateTabsOnCalibration(bool enable)
    {
        var calibrationTab = _tabContentViewModels.FirstOrDefault(tc =>
            tc.Value.GetType() == typeof(CalibrationTabContentViewModel));
        var disabledTabIds = _tabContentViewModels.ToList().Where(t => t.Value != calibrationTab.Value).Select(t => t.Value.TabId).ToHashSet();
        if (enable)
        {
            lock (_calibrationSync)
            {
                _isCalibrationStarted = false;
            }
            Tabs.EnableTabByIds(disabledTabIds);
            Buttons.ShowButtons(new()
            {
                MainContentButtonType.Previous,
                MainContentButtonType.Next
            });
        }
        else
        {
            lock (_calibrationSync)
            {
                _isCalibrationStarted = true;
            }
            Tabs.DisableTabByIds(disabledTabIds, Localization.Calibration.CalibrationProcessing);
            Buttons.HideButtons(new()
            {
                MainContentButtonType.Previous,
                MainContentButtonType.Next
            });
        }
    }
    
    /// <summary>
    /// Runs on every tab selection. It subscribes calibration events once per tab set, updates
    /// caption and buttons, and swaps the visible content. It then re-runs wizard logic for every
    /// step of every block and updates the connection and total tabs. A tab id with no stored
    /// content throws here.
    /// </summary>
    private void OnTabSelected(object sender, TabEventArgsBase tabSelectedEventArgs)
    {
        // Subscriptions to calibration events happen once per set of tabs, on the first tab
        // selection after tab contents exist.
        if (!_isCalibrationSigned)
        {
            var calibrationTab = _tabContentViewModels.FirstOrDefault(tc => tc.Value.GetType() == typeof(CalibrationTabContentViewModel));
            if (calibrationTab.Value != null)
            {
                var calibrationViewModel = (CalibrationTabContentViewModel) calibrationTab.Value;
                calibrationViewModel.OnCalibrationStarted += (_, _) =>
                {
                    UpdateTabsOnCalibration(false);
                };
                calibrationViewModel.OnCalibrationStopped += (_, _) =>
                {
                    UpdateTabsOnCalibration(true);
                };
                _isCalibrationSigned = true;
            }
        }
        MainWindowOpacity = 1;
        WindowCaption = CalculateWindowCaption(tabSelectedEventArgs.TabId);
        // Buttons are rebuilt from the selected tab id before the content swap, because
        // RefreshButtons reads the selection from Tabs, not from CurrentTabContent.
        RefreshButtons();
        // The previous content is hidden before the new one is assigned and shown at the end.
        CurrentTabContent?.Hide();
        var currentTabContent = _tabContentViewModels[tabSelectedEventArgs.TabId];
        CurrentTabContent = currentTabContent;
        if (_wizardRoot.Blocks.Count > 0)
        {
            //есть граф переходов
            var step = _wizardRoot.GetStepById(tabSelectedEventArgs.TabId);
            CurrentTabContent.Description.SetStep(_deviceContext, step);
            //что бы правильно высчитались активные и скрытые вкладки и прочие элементы, делаем вызов LogicAction для всех степов блоков
            var steps = _wizardRoot.Blocks.SelectMany(b => b.Steps).ToList();
            foreach (var curStep in steps)
            {
                _wizardRoot.ExecuteLogic(curStep);
            }
        }

        var aconTabContent = _tabContentViewModels.FirstOrDefault(tc =>
                tc.Value.GetType() == typeof(MellelixConnectionTabContentViewModel)).Value as MellelixConnectionTabContentViewModel;
        aconTabContent?.Update();

        var totalTabContent = _tabContentViewModels.FirstOrDefault(tc => tc.Value.GetType() == typeof(TotalTabContentViewModel)).Value; // это некрасиво
        if (totalTabContent is TotalTabContentViewModel totalTabContentViewModel)
        {
            // The total tab recomputes its parameters from the active block only when it is the
            // tab being selected.
            if (tabSelectedEventArgs.TabId == totalTabContent.TabId)
            {
                totalTabContentViewModel.UpdateParameters(_activeBlock);
            }
        }

        CurrentTabContent?.Show();
    }

    /// <summary>
    /// Moves the window to the position sent by the other application through the view's
    /// interaction; any failure is logged, not rethrown, because the handler is async void.
    /// </summary>
    private async void ConfigurerPosition(object? sender, MessageModelBase inMessageModelBase)
    {
        try
        {
            if (inMessageModelBase is not ConfigurationMasterPositionModel configurationMasterPositionModelBase)
            {
                return;
            }

            await BringToFrontInteraction.Handle(new Point(configurationMasterPositionModelBase.Left,
                configurationMasterPositionModelBase.Top));
        }
        catch (Exception ex)
        {
            var message = nameof(ConfigurerPosition);
            ex.LogException(ClassName, message);
        }
    }

    /// <summary>
    /// A close request from the other application turns off close confirmation on both the title
    /// page and this window, then ends the process with exit code 0.
    /// </summary>
    private void ConfigurerClosed(object? sender, MessageModelBase inMessageModelBase)
    {
        try
        {
            if (inMessageModelBase is not CloseAppMessageModel closeAppMessageModel)
            {
                return;
            }
            _titlePageViewModel.SetConfirmClose(false);
            SetConfirmClose(false);
            Environment.Exit(0);
        }
        catch (Exception ex)
        {
            ex.LogException(ClassName, nameof(ConfigurerClosed));
        }
    }
}
