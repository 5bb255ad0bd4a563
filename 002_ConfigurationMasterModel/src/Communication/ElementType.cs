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
    Bool
}
