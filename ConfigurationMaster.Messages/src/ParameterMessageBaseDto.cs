/*
 * Shared shape of a parameter in messages: id, name, element type and a typed value that defaults
 * to an empty string.
 */
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.Messages;

/// <summary>
/// Numbered 0 (Float) to 11 (Bool); Long and Int64 equal Signed (3), and Ulong and UInt64 equal
/// Unsigned (2).
/// </summary>
public enum ElementTypeDto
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

    // Names the value resolvers use for the same numbers.
    Long = Signed,
    Int64 = Signed,
    Ulong = Unsigned,
    UInt64 = Unsigned
}

internal class ParameterMessageBaseDto
{
    public Guid Id { get; init; }
    public string Name { get; init; } = string.Empty;
    public ElementTypeDto ElementType { get; init; }
    public ValueMessageBaseDto ParameterValueMessage { get; init; } = new StringValueMessageDto(string.Empty);
}
