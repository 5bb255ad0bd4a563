/*
 * Kinds of parameter attribute carried in messages, with Unknown as the zero default.
 */
namespace Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute
{
    internal enum AttributeTypeDto
    {
        Unknown,
        MinValue,
        MaxValue,
        Uom,
        DefaultValue
    }
}
