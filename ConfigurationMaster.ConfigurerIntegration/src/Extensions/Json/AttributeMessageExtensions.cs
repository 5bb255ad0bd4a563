/*
 * Reads a JSON node's "AttributeType" integer and casts it to AttributeTypeDto; a null node or
 * missing field gives the enum's zero value.
 */
using System.Text.Json.Nodes;
using ConfigurationMaster.Messages.ConfigureDevice.Attribute;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

internal static class AttributeMessageExtensions
{
	public static AttributeTypeDto GetAttrType(this JsonNode attributeJsonNode) =>
		(AttributeTypeDto)(attributeJsonNode?["AttributeType"]?
			.GetValue<int>() ?? 0);
}
