/*
 * Picks the configuration container strategy for a protocol version string. Versions "3", "4" and
 * "4.1" all share ConfigurationContainerVersion1. The match is exact, so "4.0" or null falls to
 * the default and throws VersionException with the localized unsupported-version message.
 */
using CommonMxCommunication.Exceptions;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies.Auxiliary;

namespace CommonMxCommunication.Factories.Auxiliary
{
    /// <summary>
    /// Фабрика конфигурации
    /// </summary>
    public static class ConfigurationContainerFactory
    {
        public static IConfigurationContainerStrategy GetConfigurationContainer(string version)
        {
            switch (version)
            {
                case "3":
                case "4":
                case "4.1":
                    return new ConfigurationContainerVersion1();
                default:
                    throw new VersionException(FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }
    }
}
