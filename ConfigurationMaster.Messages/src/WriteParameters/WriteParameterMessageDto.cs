/*
 * Parameter to write; it adds nothing to the base parameter fields.
 */
namespace ConfigurationMaster.Messages.WriteParameters;

internal class WriteParameterMessageDto : ParameterMessageBaseDto
{
}
