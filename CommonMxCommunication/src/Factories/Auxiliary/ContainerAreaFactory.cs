/*
 * Selects the strategy for each area of a storage container (header, property, descriptor, node
 * and string) by the container's integer format version rather than the protocol version string.
 * Version 1 is the only case in each method and yields the matching Version1 strategy. Any other
 * number throws VersionException with the localized unsupported-version message. Each call creates
 * a new strategy object, so callers do not share instances through this factory.
 */
using CommonMxCommunication.Exceptions;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies.Auxiliary;

namespace CommonMxCommunication.Factories.Auxiliary
{
    public static class ContainerAreaFactory
    {
        public static IContainerHeaderStrategy GetContainerHeader(int storageContainerVersion)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerHeaderVersion1();
                default:
                    throw new VersionException(FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }
        public static IContainerPropertyStrategy GetContainerProperty(int storageContainerVersion)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerPropertyVersion1();
                default:
                    throw new VersionException(FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);

            }
        }

        public static IContainerDescriptorStrategy GetContainerDescriptor(int storageContainerVersion)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerDescriptorVersion1();
                default:
                    throw new VersionException(
                        FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }

        /// <summary>
        /// The node analyst is handed unchanged to the ContainerNodeVersion1 constructor. It can be
        /// one from ContainerNodeAnalystFactory, which picks a different analyst depending on the
        /// protocol version.
        /// </summary>
        public static IContainerNodeStrategy GetContainerNode(int storageContainerVersion, IContainerNodeAnalystStrategy nodeAnalyst)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerNodeVersion1(nodeAnalyst);
                default:
                    throw new VersionException(
                        FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }

        public static IContainerStringStrategy GetContainerString(int storageContainerVersion, string protocolVersion)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerStringVersion1();
                default:
                    throw new VersionException(
                        FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }
    }
}
