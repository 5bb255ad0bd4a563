/*
 * Returns the container strategy ContainerVersion1 for protocol versions "3", "4" and "4.1" by
 * exact string match; any other version, null included, throws VersionException with the localized
 * unsupported-version message.
 */
using CommonMxCommunication.Exceptions;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies.Auxiliary;

namespace CommonMxCommunication.Factories.Auxiliary
{
    public static class ContainerFactory
    {
        public static IContainerStrategy GetOffsetContainers(string version)
        {
            switch (version)
            {
                case "3":
                case "4":
                case "4.1":
                    return new ContainerVersion1();
                default:
                    throw new VersionException(FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }
    }
}
