/*
 * The configurator's shared localization resources, with the one string that the connection
 * timeouts of this library show: {0} is the lowest and {1} the highest allowed value.
 */
using System.Globalization;
using System.Resources;

namespace FenleLix.Localization.Properties
{
    internal static class Resources
    {
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("FenleLix.Localization.Properties.Resources", typeof(Resources).Assembly);

        internal static CultureInfo Culture { get; set; }

        internal static string CommonSettingsConnectionTimeoutTip =>
            ResourceManager.GetString(nameof(CommonSettingsConnectionTimeoutTip), Culture);
    }
}
