/*
 * Texts of the calibration tool host that the calibration loader and validators show. Format
 * items: CalibrationTreeCountsError {0} channel, {1} sensor, {2} section (Inputs or Outputs);
 * CalibrationTreeLimitsError, MissingSensorForPointError and RepeatingSensorError {0} sensor;
 * UnsupportedProtocolError {0} protocol.
 */
using System.Globalization;
using System.Resources;

namespace CalibrationUtilityTool.Localization.Properties
{
    /// <summary>
    /// Each property looks its text up again on every read, so a change of Culture shows on the
    /// next read without rebuilding anything.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Texts come from the manifest resource
        /// CalibrationUtilityTool.Localization.Properties.Resources in this class's assembly; a key
        /// that resource lacks makes GetString return null.
        /// </summary>
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("CalibrationUtilityTool.Localization.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// Left null, ResourceManager picks the current UI culture of the calling thread; setting
        /// it fixes one culture for every thread that reads these texts.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The key is the property's own name through nameof, so renaming a property changes the
        /// resource key it asks for and the resource entry must be renamed with it.
        /// </summary>
        internal static string ConfigurationProtocol_LocalizationFileWasNotFound => ResourceManager.GetString(nameof(ConfigurationProtocol_LocalizationFileWasNotFound), Culture);

        internal static string ConfigurationProtocol_CalibrationFileWasNotFound => ResourceManager.GetString(nameof(ConfigurationProtocol_CalibrationFileWasNotFound), Culture);

        /// <summary>
        /// A format string for string.Format, not a finished text; the section item is meant to be
        /// filled with the Inputs or Outputs text below.
        /// </summary>
        internal static string ConfigurationProtocol_CalibrationTreeCountsError => ResourceManager.GetString(nameof(ConfigurationProtocol_CalibrationTreeCountsError), Culture);

        internal static string ConfigurationProtocol_CalibrationTreeLimitsError => ResourceManager.GetString(nameof(ConfigurationProtocol_CalibrationTreeLimitsError), Culture);

        internal static string Inputs => ResourceManager.GetString(nameof(Inputs), Culture);

        internal static string Outputs => ResourceManager.GetString(nameof(Outputs), Culture);

        internal static string MissingSensorForPointError => ResourceManager.GetString(nameof(MissingSensorForPointError), Culture);

        internal static string RepeatingSensorError => ResourceManager.GetString(nameof(RepeatingSensorError), Culture);

        internal static string UnsupportedProtocolError => ResourceManager.GetString(nameof(UnsupportedProtocolError), Culture);
    }
}
