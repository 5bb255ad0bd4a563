/*
 * Reads a node's "ElementType" integer as ElementTypeDto; a null node or missing field gives the
 * enum's zero value.
 */
using System.Text.Json.Nodes;
using ConfigurationMaster.Messages;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

internal static class ElementTypeExtensions
{
	internal static ElementTypeDto GetElementType(this JsonNode jsonObject) =>
		(ElementTypeDto)(jsonObject?["ElementType"]?.GetValue<int>() ?? 0);
}
