/*
 * Base of the links to HART devices: it keeps the device's polling address, its unique address and
 * a SharedReadBuffer, each fixed at construction, next to the members of the file-configuration
 * link.
 */
using Communication.HartLite;
using Jalmenex.Common.HartConfigurations.Auxiliary;

namespace CommonFileConfigurationCommunication.Communications
{
    /// <summary>
    /// A link to a HART device.
    /// </summary>
    public abstract class DeviceHartCommunication : FileConfigurationDeviceCommunication
    {
        /// <summary>
        /// The three values are stored as given, with no check for null.
        /// </summary>
        protected DeviceHartCommunication(ShortAddress shortAddress, LongAddress longAddress, SharedReadBuffer sharedReadBuffer)
        {
            ShortAddress = shortAddress;
            LongAddress = longAddress;
            SharedReadBuffer = sharedReadBuffer;
        }

        public ShortAddress ShortAddress { get; }

        public LongAddress LongAddress { get; }

        public SharedReadBuffer SharedReadBuffer { get; }
    }
}
