/*
 * Describes one attribute of a parameter: its kind, name, element type and a typed value.
 */
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.Messages.ConfigureDevice.Attribute;

internal enum AttributeTypeDto
{
    Unknown,
    MinValue,
    MaxValue,
    Uom,
    DefaultValue,
}

internal class AttributeMessageDto
{
    public AttributeTypeDto AttributeType { get; init; }
    public ElementTypeDto ElementType { get; init; }
    public string Name { get; init; } = string.Empty;
    /// <summary>
    /// Starts as an empty string value, so it is not null until replaced; unlike the other members,
    /// it can be set after construction.
    /// </summary>
    public ValueMessageBaseDto AttributeValueMessage { get; set; } = new StringValueMessageDto(string.Empty);
}
