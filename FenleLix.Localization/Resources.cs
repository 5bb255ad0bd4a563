/*
 * The configurator's shared localization resources, with the strings the built libraries show: the
 * name of the Mx protocol, the names of the configuration-container modifiers (CommonMxCommunication)
 * and the connection timeouts' range tip, where {0} is the lowest and {1} the highest allowed value
 * (CommunicationManager).
 */
using System.Globalization;
using System.Resources;

namespace FenleLix.Localization.Properties
{
    /// <summary>
    /// The class holds no strings of its own: every property looks its text up by the property's
    /// own name at each read, so renaming a property breaks its lookup.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The base name must match the name of the embedded resources in this assembly. The
        /// manager picks the culture-specific set and falls back to the neutral one.
        /// </summary>
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("FenleLix.Localization.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// When this is null, ResourceManager.GetString uses the current UI culture. Because the
        /// property is static, setting it changes every later lookup in the whole program.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// nameof makes each resource key exactly the property name as written, so an entry in the
        /// resource file must carry the identical spelling to be found.
        /// </summary>
        public static string MxProtocol => Get(nameof(MxProtocol));
        public static string ConfigurationProtocol_NodeNameDeafultModificator => Get(nameof(ConfigurationProtocol_NodeNameDeafultModificator));
        public static string ConfigurationProtocol_NodeNameEnModificator => Get(nameof(ConfigurationProtocol_NodeNameEnModificator));
        public static string ConfigurationProtocol_NodeNameRuModificator => Get(nameof(ConfigurationProtocol_NodeNameRuModificator));
        public static string ConfigurationProtocol_NodeNameDeModificator => Get(nameof(ConfigurationProtocol_NodeNameDeModificator));
        public static string ConfigurationProtocol_NodeNameEmbedViewModificator => Get(nameof(ConfigurationProtocol_NodeNameEmbedViewModificator));
        public static string DefaultValue => Get(nameof(DefaultValue));
        public static string MaxValue => Get(nameof(MaxValue));
        public static string MinValue => Get(nameof(MinValue));
        public static string ConfigurationProtocol_AccessRightsModificator => Get(nameof(ConfigurationProtocol_AccessRightsModificator));
        public static string ConfigurationProtocol_JalmenexHashNameModificator => Get(nameof(ConfigurationProtocol_JalmenexHashNameModificator));
        public static string ConfigurationProtocol_ParameterIndexModificator => Get(nameof(ConfigurationProtocol_ParameterIndexModificator));
        public static string ModbusRegisterModificator => Get(nameof(ModbusRegisterModificator));
        public static string ConfigurationProtocol_PasswordModificator => Get(nameof(ConfigurationProtocol_PasswordModificator));
        public static string ConfigurationProtocol_FixPointPositionModificator => Get(nameof(ConfigurationProtocol_FixPointPositionModificator));
        public static string ConfigurationProtocol_PreferedViewModificator => Get(nameof(ConfigurationProtocol_PreferedViewModificator));
        public static string ConfigurationProtocol_StringValueNumberModificator => Get(nameof(ConfigurationProtocol_StringValueNumberModificator));
        public static string ConfigurationProtocol_CodesysChannelModificator => Get(nameof(ConfigurationProtocol_CodesysChannelModificator));
        public static string ConfigurationProtocol_ConfigAccessRightsModificator => Get(nameof(ConfigurationProtocol_ConfigAccessRightsModificator));

        /// <summary>
        /// The text comes back as stored, with its placeholders still in it.
        /// </summary>
        public static string CommonSettingsConnectionTimeoutTip => Get(nameof(CommonSettingsConnectionTimeoutTip));

        /// <summary>
        /// GetString returns null when no entry of that name exists in the culture or its
        /// fallbacks, so any property here can yield null.
        /// </summary>
        private static string Get(string name) => ResourceManager.GetString(name, Culture);
    }
}
