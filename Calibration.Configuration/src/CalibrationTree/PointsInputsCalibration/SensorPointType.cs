/*
 * Scope of a point, Shared or PerChannel, read as the "group" value of a SensorPoint.
 */
namespace Calibration.Configuration.CalibrationTree.PointsInputsCalibration
{
    public enum SensorPointType
    {
        Shared,
        PerChannel
    }
}
