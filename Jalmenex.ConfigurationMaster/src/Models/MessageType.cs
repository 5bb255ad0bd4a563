/*
 * Public message kinds, listed in the same order as MessageTypeDto, so each member has the same
 * integer value as its counterpart.
 */
namespace Jalmenex.ConfigurationMaster.Models
{ 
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
}
