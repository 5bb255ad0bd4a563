/*
 * Contract for a node whose display text is filled from a ValueLinker after loading.
 */
namespace Calibration.Configuration.CalibrationTree.Base
{
    public interface INodeWithLocalizableProperty
    {
        void Localize(ValueLinker valueLinker);
    }
}
