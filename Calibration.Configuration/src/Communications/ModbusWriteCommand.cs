/*
 * Modbus write commands, valued as protocol function codes 5, 6, 15 and 16.
 */
namespace Calibration.Configuration.Communications
{
    public enum ModbusWriteCommand
    {
        WriteSingleCoil = 5,
        WriteSingleRegister = 6,
        WriteMultipleCoils = 15,
        WriteMultipleRegisters = 16
    }
}
