/*
 * Loads the localization data and the calibration tree from one catalog directory, trying each
 * file until one deserializes. It then localizes every node that has localizable properties,
 * through a value linker built from the configured brand, the current culture's language and the
 * device language. Localization is loaded first, so a catalog with no usable localization file
 * throws before any calibration file is read.
 */
using System;
using System.Globalization;
using System.IO;
using Calibration.Configuration.CalibrationTree;
using Calibration.Configuration.CalibrationTree.Base;
using Calibration.Configuration.LocalizationTree;
using CalibrationUtilityTool.Localization.Properties;
using Newtonsoft.Json;

namespace Calibration.Configuration
{
    public class CalibrationTreeProviderJson5 : ICalibrationTreeProvider
    {
        private readonly string _deviceLanguage;

        public CalibrationTreeProviderJson5(string deviceLanguage)
        {
            _deviceLanguage = deviceLanguage;
            LocalizationDeserializer = new LocalizationDeserializer();
            CalibrationTreeDeserializer = new CalibrationTreeDeserializer();
        }

        private ILocalizationDeserializer LocalizationDeserializer { get; }

        private ICalibrationTreeDeserializer CalibrationTreeDeserializer { get; }

        public CalibrationTree.CalibrationTree DeserializeCalibrationData(string catalogPath)
        {
            var localization = DeserializeLocalization(catalogPath);
            var calibrationTree = DeserializeCalibration(catalogPath);
            // The current culture's two-letter code is, for example, "en" for en-US.
            var valueLinker = new ValueLinker(CalibrationUtilityTool.Config.Default.Brand, CultureInfo.CurrentCulture.TwoLetterISOLanguageName,
                _deviceLanguage, localization);
            var nodesWithLocalizableProperties = calibrationTree.GetNodesWithLocalizableProperties();
            // The cast expects every returned node to implement INodeWithLocalizableProperty; a
            // node that does not throws InvalidCastException.
            foreach (var node in nodesWithLocalizableProperties) ((INodeWithLocalizableProperty) node).Localize(valueLinker);
            return calibrationTree;
        }
        private Localization DeserializeLocalization(string catalogPath)
        {
            var catalogInfo = new DirectoryInfo(catalogPath);
            // The first file that deserializes without an exception wins. Any exception moves on
            // to the next file, so an empty directory or all failed files reach the throw below.
            foreach (var file in catalogInfo.GetFiles())
                try
                {
                    return LocalizationDeserializer.Deserialize(file.FullName);
                }
                catch (Exception)
                {
                    continue;
                }

            throw new FileNotFoundException(Resources.ConfigurationProtocol_LocalizationFileWasNotFound);
        }

        private CalibrationTree.CalibrationTree DeserializeCalibration(string catalogPath)
        {
            var cataologInfo = new DirectoryInfo(catalogPath);

            // The file count is needed to spot the last file in the catch below.
            var length = cataologInfo.GetFiles().Length;
            var fileIndex = 0;
            foreach (var file in cataologInfo.GetFiles())
                try
                {
                    var calibrationTree = CalibrationTreeDeserializer.DeserializeCalibrationFile(file.FullName);
                    if (calibrationTree != null)
                        return calibrationTree;
                }
                catch (JsonSerializationException e)
                {
                    // A JsonSerializationException is ignored on earlier files but becomes
                    // FileNotFoundException, with its message, on the last one. For three files,
                    // the error on the third gives fileIndex 2 == 3 - 1, so it throws. A null
                    // result (schema mismatch) or any other exception just moves on.
                    if (fileIndex == length - 1)
                        throw new FileNotFoundException(e.Message);
                }
                catch (Exception)
                {
                }
                finally
                {
                    fileIndex++;
                }

            throw new FileNotFoundException(Resources.ConfigurationProtocol_CalibrationFileWasNotFound);
        }
    }
}
