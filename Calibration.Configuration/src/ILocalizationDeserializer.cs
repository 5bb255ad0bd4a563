/*
 * Reads a Localization object from the file at the given path.
 */
using Calibration.Configuration.LocalizationTree;

namespace Calibration.Configuration
{
    public interface ILocalizationDeserializer
    {
        Localization Deserialize(string path);
    }
}
