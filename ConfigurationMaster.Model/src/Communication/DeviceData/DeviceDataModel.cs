/*
 * Snapshot of a device's state: its status, when that status was checked, any error text, and the
 * parameters read periodically. Status is the only value that can change after construction,
 * through SetDeviceStatus; every other value is fixed.
 */
namespace ConfigurationMaster.Model.Communication.DeviceData;

public class DeviceDataModel : MessageModelBase
{
    public Guid DeviceId { get; }
    public string DeviceName { get; }
    public DeviceStatus DeviceStatus { get; private set; }
    public DateTime StatusCheckDate { get; }
    public string ErrorMessage { get; }
    /// <summary>
    /// The getter is internal, so the periodic parameter list is read only inside this assembly.
    /// </summary>
    internal List<ParameterMessageModel> PeriodicalParameters { get; }

    public DeviceDataModel(Guid messageId, Guid deviceId, string deviceName, DeviceStatus deviceStatus, DateTime statusCheckDate, string errorMessage, List<ParameterMessageModel> periodicalParameters) : base(messageId, MessageType.DeviceData)
    {
        DeviceId = deviceId;
        DeviceName = deviceName;
        DeviceStatus = deviceStatus;
        StatusCheckDate = statusCheckDate;
        ErrorMessage = errorMessage;
        PeriodicalParameters = periodicalParameters;
    }

    public void SetDeviceStatus(DeviceStatus deviceStatus)
    {
        DeviceStatus = deviceStatus;
    }
}
