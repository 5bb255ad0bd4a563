/*
 * Reports whether a loaded CalibrationTree passes validation, returning true or false.
 */
using Calibration.Configuration.CalibrationTree;

namespace Calibration.Configuration.Validators
{
    public interface ICalibrationTreeValidator
    {
        bool IsValid(CalibrationTree.CalibrationTree calibrationTree);
    }
}
