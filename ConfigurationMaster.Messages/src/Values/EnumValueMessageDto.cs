/*
 * Enum value stored as an integer, with a map from numbers to names; nothing ties TypedValue to a
 * key of that map.
 */
namespace ConfigurationMaster.Messages.Values;

public class EnumValueMessageDto : ValueMessageBaseDto
{
    internal EnumValueMessageDto(Dictionary<int, string> possibleValues, int value)
    {
        PossibleValues = possibleValues;
        TypedValue = value;
    }

    public EnumValueMessageDto()
    {
    }

    public Dictionary<int,string> PossibleValues { get; init; } = [];
    public int TypedValue { get; init; } 
}
