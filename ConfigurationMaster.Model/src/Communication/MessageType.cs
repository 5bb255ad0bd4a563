/*
 * Kinds of message, numbered from zero in declaration order, so ConfigureDevice is 0 and Position
 * is 13.
 */
namespace ConfigurationMaster.Model.Communication;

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
    Position,

    // Names the resolvers and handlers use for the same numbers.
    Configure = ConfigureDevice,
    /// <summary>
    /// These are second names for existing values, so CloseApp equals CloseApplication, and a
    /// switch cannot list both as separate cases.
    /// </summary>
    CloseApp = CloseApplication,
    WriteParametersMessage = WriteParameters,
    BaseResponseMessage = BaseResponse,
    Calibration = StartCalibration,
    ConfigurationMasterPosition = Position
}
