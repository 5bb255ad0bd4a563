/*
 * Common base for the wizard's tab contents. It holds the tab's id, name and device context, and
 * shows or hides the tab by setting Opacity to 1 or 0 and raising TabShowed or TabHidden. Device
 * updates arrive through SetDeviceData. Subclasses react by subscribing to the protected events
 * and override the virtual queries, whose defaults return empty collections.
 */
using System;
using System.Collections.Generic;
using Avalonia.Controls;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Models.EventArgs.Tab;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.ViewModels.ParameterList;
using ConfigurationMaster.Model.Communication.DeviceData;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent;

public abstract class TabContentViewModelBase : ViewModelBase
{
    private TabContentType _type;
    private double _opacity;
    private DeviceStatus _deviceStatus;
    
    public string TabName { get; }
    public Guid TabId { get; }
    protected IDeviceContext DeviceContext { get; }
    internal double Opacity
    {
        get => _opacity;
        private set => this.RaiseAndSetIfChanged(ref _opacity, value);
    }
    internal TabContentDescriptionViewModel Description { get; }
    
    private DeviceStatus DeviceStatus
    {
        get => _deviceStatus;
        set
        {
            // The change check is taken before RaiseAndSetIfChanged stores the value, so
            // DeviceStatusChanged fires only for a real change.
            var raise = value != _deviceStatus;

            this.RaiseAndSetIfChanged(ref _deviceStatus, value);
            
            if (raise)
                DeviceStatusChanged.Invoke(this, new DeviceStatusChangedEventArgs(value));
        }
    }
    
    public List<Control> ContentControls { get; set; }

    
    /// <summary>
    /// Each event starts with an empty delegate, so Invoke never meets null when nothing has
    /// subscribed.
    /// </summary>
    protected event EventHandler<TabEventArgsBase> TabShowed = delegate { };
    protected event EventHandler<TabEventArgsBase> TabHidden = delegate { };

    protected event EventHandler<DeviceStatusChangedEventArgs> DeviceStatusChanged = delegate { };
    protected event EventHandler<DeviceDataEventArgs> DeviceDataReceived = delegate { };
    

    protected TabContentViewModelBase(Guid tabId, string tabName, TabContentType type, IDeviceContext deviceContext)
    {
        _type = type;
        // A tab starts hidden until Show is called.
        Opacity = 0;
        TabName = tabName;
        TabId = tabId;
        DeviceContext = deviceContext;
        Description = new TabContentDescriptionViewModel();
    }

    protected bool IsOffline()
    {
        return DeviceStatus == DeviceStatus.Offline;
    }

    internal void Show()
    {
        Opacity = 1;
        OnTabShowed();
    }

    internal void Hide()
    {
        Opacity = 0;
        OnTabHidden();
    }
    

    /// <summary>
    /// Status is stored first, so handlers and IsOffline already see the new status;
    /// DeviceDataReceived fires on every call, even when the status is unchanged.
    /// </summary>
    internal void SetDeviceData(DeviceDataModel deviceData)
    {
        DeviceStatus = deviceData.DeviceStatus;
        DeviceDataReceived.Invoke(this, new DeviceDataEventArgs(deviceData.DeviceStatus, deviceData.PeriodicalParameters));
    }
    
    private void OnTabShowed()
    {
        TabShowed.Invoke(this, new TabEventArgsBase(TabId, TabName));
    }

    private void OnTabHidden()
    {
        TabHidden.Invoke(this, new TabEventArgsBase(TabId, TabName));
    }
    
    

    /// <summary>
    /// Defaults for tabs without parameters; DefaultTabContentViewModel and
    /// TotalTabContentViewModel override some of them.
    /// </summary>
    internal virtual List<ParameterViewModel> GetChangedParameters()
    {
        return new List<ParameterViewModel>();
    }

    internal virtual HashSet<Guid> GetParameterIds()
    {
        return new HashSet<Guid>();
    }

    internal virtual List<ParameterExportModel> GetParametersForExport()
    {
        return new List<ParameterExportModel>();
    }
}
