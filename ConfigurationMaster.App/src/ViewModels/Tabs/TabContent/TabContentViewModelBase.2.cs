/*
 * Base for tab content view models. It holds the tab's identity and device context, and shows or
 * hides content by setting Opacity to 1 or 0, raising TabShowed or TabHidden after each change.
 * Incoming device data updates the tracked device status first and then raises DeviceDataReceived.
 * Subclasses subscribe to these protected events and override the virtual queries, which otherwise
 * return empty collections.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using Avalonia.Controls;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Models.EventArgs.Tab;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.ViewModels.ParameterList;
using ConfigurationMaster.ConfigurerIntegration;
using ConfigurationMaster.ConfigurerIntegration.Models.Message.Base;
using ConfigurationMaster.Model;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.DeviceData;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent;

public abstract class TabContentViewModelBase : ViewModelBase
{
    private TabContentType _type;
    private double _opacity;
    public string TabName { get; } 
    public Guid TabId { get; }
    protected IDeviceContext DeviceContext { get; }
    internal double Opacity
    {
        get => _opacity;
        private set => this.RaiseAndSetIfChanged(ref _opacity, value);   
    }
    internal TabContentDescriptionViewModel Description { get; }
    
    /// <summary>
    /// Each event starts with an empty handler, so it can be invoked directly without a null check
    /// even when nothing has subscribed.
    /// </summary>
    protected event EventHandler<TabEventArgsBase> TabShowed = (_, _) => { };
    protected event EventHandler<TabEventArgsBase> TabHidden = (_, _) => { };
    protected event EventHandler<DeviceStatusChangedEventArgs> DeviceStatusChanged = (_, _) => { };
    protected event EventHandler<DeviceDataEventArgs> DeviceDataReceived = (_, _) => { };
    
    private DeviceStatus _deviceStatus;
    private DeviceStatus DeviceStatus
    {
        get => _deviceStatus;
        set
        {
            // The comparison must happen before RaiseAndSetIfChanged, because after that call the
            // field already equals value.
            bool statusChanged = value != _deviceStatus;
            this.RaiseAndSetIfChanged(ref _deviceStatus, value);
            
            if (statusChanged)
                DeviceStatusChanged(this, new DeviceStatusChangedEventArgs(value));
        }
    }
        
    public List<Control>? ContentControls { get; set; }

    protected TabContentViewModelBase(Guid tabId, string tabName, TabContentType type, IDeviceContext deviceContext)
    {
        _type = type;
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

    internal void SetDeviceData(DeviceDataModel deviceData)
    {
        // Status is set first, so DeviceStatusChanged handlers run before DeviceDataReceived
        // handlers for the same data.
        DeviceStatus = deviceData.DeviceStatus;
        DeviceDataReceived(this, new(deviceData.DeviceStatus, deviceData.PeriodicalParameters));
    }

    private void OnTabShowed()
    {
        TabShowed(this, new TabEventArgsBase(TabId, TabName));
    }
    
    private void OnTabHidden()
    {
        TabHidden(this, new TabEventArgsBase(TabId, TabName));
    }
        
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
