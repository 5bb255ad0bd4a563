using OwenioNet.Types;

namespace CommonFileConfigurationCommunication.Communications
{
    /// <summary>
    /// A link to a device of the Jalmenex protocol, addressed by a network address of 8 or 11 bits.
    /// </summary>
    public abstract class DeviceJalmenexCommunication : FileConfigurationDeviceCommunication
    {
        private readonly int _address;
        private readonly AddressLengthType _addressLengthType;

        protected DeviceJalmenexCommunication(int address, AddressLengthType addressLengthType)
        {
            _address = address;
            _addressLengthType = addressLengthType;
        }

        public int GetAddress() => _address;

        public AddressLengthType GetAddressLengthType() => _addressLengthType;
    }
}
