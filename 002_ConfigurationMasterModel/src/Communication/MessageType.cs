namespace ConfigurationMaster.Model.Communication;

/// <summary>
/// Kind of message, used by receivers to choose how to read it.
/// </summary>
public enum MessageType
{
    ConfigureDevice,
    OpenChart,
    WriteParameters,
    CloseApplication,
    WriteParametersResult,
    DeviceData,
    BaseResponse,
    StartCalibration,
    CalibrationData,
    StopCalibration,
    StartManipulation,
    ManipulationData,
    StopManipulation,
    Position
}
