/*
 * Field readers used by the message deserializers, each tolerating absent fields by returning a
 * supplied default.
 */
using System.Text.Json.Nodes;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

public static class JsonNodeExtensions
{
	internal static Guid GetMessageId(this string messageString) =>
		(JsonNode.Parse(messageString) ?? new JsonObject()).GetField("MessageId", Guid.Empty);
	
	/// <summary>
	/// Returns defaultVal when the node or field is absent; a present field that cannot convert to
	/// T makes GetValue throw.
	/// </summary>
	internal static T GetField<T>(this JsonNode jNode, string name, T defaultVal)
	{
		JsonNode? valueNode = jNode?[name];
		if (valueNode is null)
		{
			return defaultVal;
		}

		T? val = valueNode.GetValue<T>();
		return val ?? defaultVal;
	}
}
