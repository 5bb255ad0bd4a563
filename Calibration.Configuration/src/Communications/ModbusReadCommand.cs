/*
 * Modbus read commands, each valued as the function code the protocol assigns to it.
 */
namespace Calibration.Configuration.Communications
{
    public enum ModbusReadCommand
    {
        ReadCoil = 1,
        ReadDiscreteInputs = 2,
        ReadHoldingRegisters = 3,
        ReadInputRegisters = 4
    }
}
