/*
 * Message of type DeviceData that reports one device's status, when that status was checked, an
 * error text and the current values of its periodically read parameters.
 */
using ConfigurationMaster.Messages.ConfigureDevice;

namespace ConfigurationMaster.Messages.DeviceData;

/// <summary>
/// The aliases share the number of Online (0), so Active, Communication and Online compare equal
/// and cannot be told apart once stored.
/// </summary>
public enum DeviceStatusDto
{
    Online,
    Offline,

    // Names the resolvers and test data use: a device that communicates is online.
    Active = Online,
    Communication = Online
}

internal class DeviceDataMessageDto : MessageBaseDto
{
    public DeviceDataMessageDto(Guid messageId, Guid deviceId, string deviceName,
        DeviceStatusDto deviceStatus, DateTime statusCheckDate, string errorMessage,
        List<ParameterMessageDto> periodicalParameters) : base(messageId,
        MessageTypeDto.DeviceData)
    {
        DeviceId = deviceId;
        DeviceName = deviceName;
        DeviceStatus = deviceStatus;
        StatusCheckDate = statusCheckDate;
        ErrorMessage = errorMessage;
        PeriodicalParameters = periodicalParameters;
    }

    public Guid DeviceId { get; }
    public string DeviceName { get; }
    public DeviceStatusDto DeviceStatus { get; }
    public DateTime StatusCheckDate { get; }
    public string ErrorMessage { get; }
    public List<ParameterMessageDto> PeriodicalParameters { get; }
}
