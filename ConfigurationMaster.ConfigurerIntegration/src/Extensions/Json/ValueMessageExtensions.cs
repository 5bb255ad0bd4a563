/*
 * Thin wrappers over System.Text.Json's JsonSerializer for value messages, using default
 * serializer options.
 */
using System.Text.Json;
using ConfigurationMaster.Messages.Values;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

internal static class ValueMessageExtensions
{
	internal static T? DeserializeValueMessage<T>(this string json) where T : ValueMessageBaseDto
	{
		// Returns null when the text is the JSON literal null; invalid JSON throws JsonException.
		return JsonSerializer.Deserialize<T>(json);
	}

	internal static string SerializeValueMessage<T>(this T value) where T : ValueMessageBaseDto
	{
		return JsonSerializer.Serialize(value);
	}
}
