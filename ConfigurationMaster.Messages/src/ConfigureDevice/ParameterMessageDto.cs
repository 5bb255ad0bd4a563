/*
 * Parameter used for configuration: adds a Uid and full name as text, plus a list of attributes
 * that is empty by default.
 */
using ConfigurationMaster.Messages.ConfigureDevice.Attribute;

namespace ConfigurationMaster.Messages.ConfigureDevice;

internal class ParameterMessageDto : ParameterMessageBaseDto
{
    public string Uid { get; set; } = string.Empty;
    public string FullName { get; set; } = string.Empty;
    public List<AttributeMessageDto> Attributes { get; init; } = [];
}
