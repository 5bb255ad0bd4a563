/*
 * Value holder for a DateTime; the public parameterless constructor allows object-initializer
 * creation.
 */
namespace ConfigurationMaster.Messages.Values;

public class DateTimeValueMessageDto : ValueMessageBaseDto
{
    internal DateTimeValueMessageDto(DateTime value)
    {
        TypedValue = value;
    }

    public DateTimeValueMessageDto()
    {
    }

    public DateTime TypedValue { get; init; }
}
