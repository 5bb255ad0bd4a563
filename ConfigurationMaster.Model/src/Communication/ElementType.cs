namespace ConfigurationMaster.Model.Communication;

/// <summary>
/// Data type of a parameter value.
/// </summary>
public enum ElementType
{
    Float,
    FixPoint,
    Unsigned,
    Signed,
    Enum,
    DateTime,
    Date,
    Time,
    String,
    Stream,
    IpAddress,
    Bool,

    // Names the app's converters and writers use for the same numbers.
    Long = Signed,
    Ulong = Unsigned,
    Compacted = Signed,
    Uncompacted = Unsigned,
    Float32 = Float,
    /// <summary>No type known (a parameter the device context lacks); never sent by the configurator.</summary>
    None = -1
}
