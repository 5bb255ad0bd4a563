/*
 * Value holder for text.
 */
namespace ConfigurationMaster.Messages.Values;

public class StringValueMessageDto : ValueMessageBaseDto
{
    public StringValueMessageDto(string value)
    {
        TypedValue = value;
    }

    public StringValueMessageDto()
    {
        // Keeps TypedValue non-null when the object is built without an argument.
        TypedValue = string.Empty;
    }

    public string TypedValue { get; init; }
}
