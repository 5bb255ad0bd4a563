/*
 * Maps a value message's runtime type to its ElementTypeDto, with String as the fallback.
 */
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions;

internal static class ValueMessageExtensions
{
	internal static ElementTypeDto GetElementTypeByValueModel(this ValueMessageBaseDto valueMessageBaseDto)
	{
		// The lookup table is rebuilt on every call.
		Dictionary<Type, ElementTypeDto> dict = new Dictionary<Type, ElementTypeDto>();
		dict.Add(typeof(StringValueMessageDto), ElementTypeDto.String);
		dict.Add(typeof(DateTimeValueMessageDto), ElementTypeDto.DateTime);
		dict.Add(typeof(LongValueMessageDto), ElementTypeDto.Int64);
		dict.Add(typeof(UlongValueMessageDto), ElementTypeDto.UInt64);
		dict.Add(typeof(FloatValueMessageDto), ElementTypeDto.Float);
		dict.Add(typeof(EnumValueMessageDto), ElementTypeDto.Enum);
		// Matching uses the exact runtime type, so an unlisted type, including a subclass of a
		// listed one, maps to String.
		Type valueObjectMessageType = valueMessageBaseDto.GetType();
		return dict.GetValueOrDefault(valueObjectMessageType, ElementTypeDto.String);
	}
}
