/*
 * Message kinds exchanged with the configuration tool, sent as their integer position, so
 * reordering the members changes the values on the wire.
 */
namespace Jalmenex.ConfigurationMaster.Messages
{
    internal enum MessageTypeDto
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
    }
}
