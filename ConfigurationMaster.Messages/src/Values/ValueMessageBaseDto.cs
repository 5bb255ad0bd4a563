/*
 * Empty common base that lets messages hold any typed value holder.
 */
namespace ConfigurationMaster.Messages.Values;

public class ValueMessageBaseDto
{
}
