/*
 * Value holder for a signed 64-bit integer; parameterless construction leaves it at 0.
 */
namespace ConfigurationMaster.Messages.Values;

public class LongValueMessageDto : ValueMessageBaseDto
{
    public LongValueMessageDto(long value)
    {
        TypedValue = value;
    }

    public LongValueMessageDto()
    {
    }

    public long TypedValue { get; init; }
}
