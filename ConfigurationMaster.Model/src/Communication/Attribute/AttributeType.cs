/*
 * Lists the kinds of attribute a parameter can carry; Unknown is zero and so is the default.
 */
namespace ConfigurationMaster.Model.Communication.Attribute;

public enum AttributeType
{
    Unknown,
    MinValue,
    MaxValue,
    Uom,
    DefaultValue
}
