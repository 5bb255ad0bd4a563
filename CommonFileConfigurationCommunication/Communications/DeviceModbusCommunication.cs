namespace CommonFileConfigurationCommunication.Communications
{
    /// <summary>
    /// A link to a Modbus device.
    /// </summary>
    public abstract class DeviceModbusCommunication : FileConfigurationDeviceCommunication
    {
        protected DeviceModbusCommunication(byte modbusAddress)
        {
            ModbusAddress = modbusAddress;
        }

        public byte ModbusAddress { get; }
    }
}
