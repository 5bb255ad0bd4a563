namespace Jalmenex.CommonConfiguration.Communications
{
    /// <summary>
    /// Modbus function a parameter is read with.
    /// </summary>
    public enum ModbusReadCommand
    {
        ReadCoils,
        ReadDescreteInputs,
        ReadHolingRegistry,
        ReadInputsRegistry
    }

    /// <summary>
    /// HART command a parameter is read with; parsed from the read function name of the
    /// parameter's configuration.
    /// </summary>
    public enum HartReadCommand
    {
        ReadPrimaryVariable,
        ReadLoopCurrentAndPercentOfRange,
        ReadDynamicVariablesAndLoopCurrent,
        ReadDeviceVariablesWithStatus,
        ReadDeviceVariables
    }

    /// <summary>
    /// Which value of a HART command's reply a parameter takes.
    /// </summary>
    public enum HartParameter
    {
        PrimaryVariable,
        SecondaryVariable,
        TertiaryVariable,
        QuaternaryVariable,
        LoopCurrent,
        PercentOfRange
    }
}
