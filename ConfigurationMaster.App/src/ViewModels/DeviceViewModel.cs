/*
 * Presents one device in the UI. UpdateData copies the name, address and number from a
 * configuration message, marks the device selected and builds a multi-line tooltip. SetOnline and
 * SetOffline flip the paired status flags and rebuild that tooltip with a status suffix. Selection
 * drives Opacity, which is 1 when selected and 0 otherwise.
 */
using ConfigurationMaster.Model.Communication;

using ReactiveUI;

using System;

namespace ConfigurationMaster.App.ViewModels;

public class DeviceViewModel : ViewModelBase
{
    public string Address { get => _address; set => this.RaiseAndSetIfChanged(ref _address, value); }
    public string Name { get => _name; set => this.RaiseAndSetIfChanged(ref _name, value); }
    private bool IsOffline { get => _isOffline; set => this.RaiseAndSetIfChanged(ref _isOffline, value); }
    internal bool IsOnline { get => _isOnline; set => this.RaiseAndSetIfChanged(ref _isOnline, value); }
    public string Number { get => _number; set => this.RaiseAndSetIfChanged(ref _number, value); }

    public string ToolTip { get => _toolTip; private set => this.RaiseAndSetIfChanged(ref _toolTip, value); }

    /// <summary>
    /// Setting selection also sets Opacity, so the device view appears or vanishes with it;
    /// UpdateData is the only place here that sets it, always to true.
    /// </summary>
    public bool IsDeviceSelected { get => _isDeviceSelected; private set { this.RaiseAndSetIfChanged(ref _isDeviceSelected, value); Opacity = value ? 1 : 0; } }

    public double Opacity { get => _opacity; private set => this.RaiseAndSetIfChanged(ref _opacity, value); }

    private string _address = string.Empty;
    private string _name = string.Empty;
    /// <summary>
    /// Starts offline while IsOnline starts false, so the two flags begin opposite, and SetOnline
    /// and SetOffline keep them opposite.
    /// </summary>
    private bool _isOffline = true;
    private bool _isOnline;
    private string _number = string.Empty;
    private string _toolTip = string.Empty;
    private bool _isDeviceSelected;
    private double _opacity;

    public DeviceViewModel() { }

    public void UpdateData(ConfigureDeviceMessageModel deviceMessageModel)
    {
        // A blank user name already falls back to the device name here.
        Name = GetDisplayName(deviceMessageModel);

        Address = deviceMessageModel.DeviceAddress;
        Number = deviceMessageModel.DeviceNumber;
        IsDeviceSelected = true;
        // This tooltip carries no online or offline marker; the marker only appears once SetOnline
        // or SetOffline runs afterwards.
        ToolTip = $"{Localization.Controls.Device}: {Name}{Environment.NewLine}{Localization.Controls.DeviceAddress}: {Address}{Environment.NewLine}{Localization.Controls.DeviceNumber}: {Number}";
    }
    public void SetOnline()
    {
        IsOnline = true;
        IsOffline = false;
        ToolTip = $"{Localization.Controls.Device}: {Name} (Online){Environment.NewLine}{Localization.Controls.DeviceAddress}: {Address}{Environment.NewLine}{Localization.Controls.DeviceNumber}: {Number}";
    }

    public void SetOffline()
    {
        IsOnline = false;
        IsOffline = true;
        ToolTip = $"{Localization.Controls.Device}: {Name} (Offline){Environment.NewLine}{Localization.Controls.DeviceAddress}: {Address}{Environment.NewLine}{Localization.Controls.DeviceNumber}: {Number}";
    }

    /// <summary>
    /// Both names are trimmed first. If one is blank the other is used, and if both are blank the
    /// result is empty. If they match ignoring case, the device name is returned; otherwise both
    /// are combined, e.g. user "Pump" and device "PX-1" give "Pump (PX-1)".
    /// </summary>
    private string GetDisplayName(ConfigureDeviceMessageModel deviceMessageModel)
    {
        string deviceName = deviceMessageModel.DeviceName.Trim();
        string userDeviceName = deviceMessageModel.UserDeviceName.Trim();

        if (string.IsNullOrWhiteSpace(deviceName) && !string.IsNullOrWhiteSpace(userDeviceName))
        {
            return userDeviceName;
        }

        if (!string.IsNullOrWhiteSpace(deviceName) && string.IsNullOrWhiteSpace(userDeviceName))
        {
            return deviceName;
        }

        if (string.IsNullOrWhiteSpace(deviceName) && string.IsNullOrWhiteSpace(userDeviceName))
        {
            return string.Empty;
        }

        if (userDeviceName.ToLower().Equals(deviceName.ToLower()))
        {
            return deviceName;
        }

        return $"{userDeviceName} ({deviceName})";
    }
}
