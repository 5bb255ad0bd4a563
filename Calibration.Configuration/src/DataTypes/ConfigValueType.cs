/*
 * Kinds of value a configuration entry can hold, from integers through enumerations.
 */
namespace Calibration.Configuration.DataTypes
{
    public enum ConfigValueType
    {
        Integer,
        Uinteger,
        Float,
        String,
        Date,
        DateTime,
        TimeSpan,
        FixPoint,
        Enumeration
    }
}
