/*
 * The configurator's shared localization resources, with the strings this library shows: the
 * name of the Mx protocol and the names of the configuration-container modifiers.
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

        internal static string MxProtocol => Get(nameof(MxProtocol));
        internal static string ConfigurationProtocol_NodeNameDeafultModificator => Get(nameof(ConfigurationProtocol_NodeNameDeafultModificator));
        internal static string ConfigurationProtocol_NodeNameEnModificator => Get(nameof(ConfigurationProtocol_NodeNameEnModificator));
        internal static string ConfigurationProtocol_NodeNameRuModificator => Get(nameof(ConfigurationProtocol_NodeNameRuModificator));
        internal static string ConfigurationProtocol_NodeNameDeModificator => Get(nameof(ConfigurationProtocol_NodeNameDeModificator));
        internal static string ConfigurationProtocol_NodeNameEmbedViewModificator => Get(nameof(ConfigurationProtocol_NodeNameEmbedViewModificator));
        internal static string DefaultValue => Get(nameof(DefaultValue));
        internal static string MaxValue => Get(nameof(MaxValue));
        internal static string MinValue => Get(nameof(MinValue));
        internal static string ConfigurationProtocol_AccessRightsModificator => Get(nameof(ConfigurationProtocol_AccessRightsModificator));
        internal static string ConfigurationProtocol_JalmenexHashNameModificator => Get(nameof(ConfigurationProtocol_JalmenexHashNameModificator));
        internal static string ConfigurationProtocol_ParameterIndexModificator => Get(nameof(ConfigurationProtocol_ParameterIndexModificator));
        internal static string ModbusRegisterModificator => Get(nameof(ModbusRegisterModificator));
        internal static string ConfigurationProtocol_PasswordModificator => Get(nameof(ConfigurationProtocol_PasswordModificator));
        internal static string ConfigurationProtocol_FixPointPositionModificator => Get(nameof(ConfigurationProtocol_FixPointPositionModificator));
        internal static string ConfigurationProtocol_PreferedViewModificator => Get(nameof(ConfigurationProtocol_PreferedViewModificator));
        internal static string ConfigurationProtocol_StringValueNumberModificator => Get(nameof(ConfigurationProtocol_StringValueNumberModificator));
        internal static string ConfigurationProtocol_CodesysChannelModificator => Get(nameof(ConfigurationProtocol_CodesysChannelModificator));
        internal static string ConfigurationProtocol_ConfigAccessRightsModificator => Get(nameof(ConfigurationProtocol_ConfigAccessRightsModificator));

        private static string Get(string name) => ResourceManager.GetString(name, Culture);
    }
}
