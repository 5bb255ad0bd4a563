namespace ConfigurationMaster.Model.Communication.DeviceData;

/// <summary>
/// Whether the device answered its last status check.
/// </summary>
public enum DeviceStatus
{
    Online,
    Offline
}
