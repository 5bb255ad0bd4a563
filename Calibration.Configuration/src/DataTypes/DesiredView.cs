/*
 * View hints; Parameter.DesiredView returns the DecimalWithErrorCode name or an empty string.
 */
namespace Calibration.Configuration.DataTypes
{
    public enum DesiredView
    {
        None,
        DecimalWithErrorCode
    }
}
