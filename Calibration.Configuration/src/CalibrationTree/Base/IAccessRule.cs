/*
 * Contract for a node that exposes a settable Type string, as ContainerSystemParameter does.
 */
namespace Calibration.Configuration.CalibrationTree.Base
{
    public interface IAccessRule
    {
        string Type { get; set; }
    }
}
