/*
 * Builds a CalibrationTree from calibration data found under a catalog path.
 */
using Calibration.Configuration.CalibrationTree;

namespace Calibration.Configuration
{
    public interface ICalibrationTreeProvider
    {
        CalibrationTree.CalibrationTree DeserializeCalibrationData(string catalogPath);
    }
}
