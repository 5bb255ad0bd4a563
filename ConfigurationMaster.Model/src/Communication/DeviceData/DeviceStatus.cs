namespace ConfigurationMaster.Model.Communication.DeviceData;

/// <summary>
/// Whether the device answered its last status check.
/// </summary>
public enum DeviceStatus
{
    Online,
    Offline,

    /// <summary>The device is busy measuring, so it takes no writes: shown as offline.</summary>
    Measure = Offline
}
