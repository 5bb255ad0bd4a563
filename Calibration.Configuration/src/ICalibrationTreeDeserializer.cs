/*
 * Loads a CalibrationTree from the single calibration file at the given path.
 */
using Calibration.Configuration.CalibrationTree;

namespace Calibration.Configuration
{
    public interface ICalibrationTreeDeserializer
    {
        CalibrationTree.CalibrationTree DeserializeCalibrationFile(string path);
    }
}
