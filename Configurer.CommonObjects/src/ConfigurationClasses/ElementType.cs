namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Type of a parameter or attribute value. The numbers are the ones sent to the wizard
    /// (0 Float ... 11 Bool); protocol-specific names stand for the same numbers.
    /// </summary>
    public enum ElementType
    {
        Float = 0,
        FixPoint = 1,
        Unsigned = 2,
        Signed = 3,
        Enum = 4,
        DateTime = 5,
        Date = 6,
        Time = 7,
        String = 8,
        Stream = 9,
        IpAddress = 10,
        Bool = 11,
        UPowerTime = 12,

        Single = Float,
        Double = Float,
        Fixed = FixPoint,
        Fp64 = FixPoint,
        Ulong = Unsigned,
        UInt64 = Unsigned,
        U8 = Unsigned,
        U16 = Unsigned,
        U32 = Unsigned,
        U64 = Unsigned,
        Long = Signed,
        Int64 = Signed,
        EnumValue = Enum,
        S_Enum = Enum,
        DateTimeValue = DateTime,
        TString = String,
        S_Strings = String,
        UOffsetBuff = Stream,
        UStreamBuff = Stream
    }
}
