/*
 * Value holder for an unsigned 64-bit integer; parameterless construction leaves it at 0.
 */
namespace ConfigurationMaster.Messages.Values;

public class UlongValueMessageDto : ValueMessageBaseDto
{
    public UlongValueMessageDto(ulong value)
    {
        TypedValue = value;
    }

    public UlongValueMessageDto()
    {
    }

    public ulong TypedValue { get; init; }
}
