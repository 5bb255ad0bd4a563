/*
 * Value holder for a float; parameterless construction leaves TypedValue at 0.
 */
namespace ConfigurationMaster.Messages.Values;

public class FloatValueMessageDto : ValueMessageBaseDto
{
    public FloatValueMessageDto(float value)
    {
        TypedValue = value;
    }

    public FloatValueMessageDto()
    {
    }

    public float TypedValue { get; init; }
}
