/*
 * Converts parameter messages between JsonNode form and DTOs. For each parameter, and for each of
 * its attributes, the ElementType picks the first value resolver whose IsForElementType matches.
 * That resolver decodes or encodes the nested value message. When none matches, a
 * StringValueMessageDto or StringValueMessageResolver is used instead.
 */
using System.Text.Json.Nodes;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.ConfigureDevice;
using ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Messages.WriteParameters;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

internal static class ParameterMessageExtensions
{
	/// <summary>
	/// Decodes the entries in array order, giving one DTO per entry; entries that are JSON null are
	/// passed on as well.
	/// </summary>
	internal static List<ParameterMessageDto> DeserializeParameterListMessageDto(this JsonArray parameterJsonNodes,
		List<IValueMessageResolver> valueResolvers)
	{
		List<ParameterMessageDto> parameterMessages = new List<ParameterMessageDto>();
		foreach (JsonNode parameterJsonNode in parameterJsonNodes)
		{
			ParameterMessageDto parameterMessage = parameterJsonNode.DeserializeParameterMessageDto(valueResolvers);

			parameterMessages.Add(parameterMessage);
		}

		return parameterMessages;
	}
	
	internal static ParameterMessageDto DeserializeParameterMessageDto(this JsonNode parameterJsonNode,
		List<IValueMessageResolver> valueResolvers)
	{
		// Each read is null-conditional, so a null node or missing field gives Guid.Empty or an
		// empty string; a present value of the wrong kind makes GetValue throw.
		Guid id = parameterJsonNode?["Id"]?.GetValue<Guid>() ?? Guid.Empty;
		string uid = parameterJsonNode?["Uid"]?.GetValue<string>() ?? string.Empty;
		string name = parameterJsonNode?["Name"]?.GetValue<string>() ?? string.Empty;
		string fullName = parameterJsonNode?["FullName"]?.GetValue<string>() ?? string.Empty;
		ElementTypeDto elementType = parameterJsonNode.GetElementType();
		// Only the first resolver matching the element type is used, and it receives the nested
		// ParameterValueMessage node as text, or an empty string when that node is absent.
		ValueMessageBaseDto? parameterValueMessage =
			valueResolvers.FirstOrDefault(x => x.IsForElementType(elementType))
				?.GetMessage(parameterJsonNode?["ParameterValueMessage"]?.ToString() ?? string.Empty);
		// Covers both the case where no resolver matches and the case where the resolver returns
		// null, so ParameterValueMessage is never null past this point.
		if(parameterValueMessage is null)
			parameterValueMessage = new StringValueMessageDto();

		JsonArray parameterJsonAttributes = parameterJsonNode?["Attributes"] as JsonArray ?? new JsonArray();
		List<AttributeMessageDto> attributes = new List<AttributeMessageDto>();
		// Null array entries are skipped and add no attribute.
		foreach (JsonNode? attribute in parameterJsonAttributes)
		{
			if (attribute is null)
				continue;

			AttributeTypeDto attributeType = attribute.GetAttrType();
			string attributeName = attribute["Name"]?.ToString() ?? string.Empty;
			ElementTypeDto attributeElementType = attribute.GetElementType();
			// An attribute is resolved by its own ElementType, which may differ from the
			// parameter's.
			IValueMessageResolver? attrresolver = valueResolvers.FirstOrDefault(x => x.IsForElementType(attributeElementType));
			ValueMessageBaseDto attrParamValueObject =
				attrresolver?.GetMessage(attribute["AttributeValueMessage"]?.ToString() ?? string.Empty)
				?? new StringValueMessageDto();

			// Name is trimmed here, so the name-based de-duplication below compares trimmed names.
			AttributeMessageDto attributeMessage = new AttributeMessageDto
			{
				AttributeType = attributeType,
				ElementType = attributeElementType,
				Name = attributeName.Trim(),
				AttributeValueMessage = attrParamValueObject
			};

			attributes.Add(attributeMessage);
		}

		// Attributes keep only the first entry for each name. For example, from entries named
		// "Unit", " Unit" and "Scale", two remain: the first "Unit" and "Scale". The comparison is
		// case-sensitive.
		ParameterMessageDto parameterMessage = new ParameterMessageDto()
		{
			Name = name,
			Uid = uid,
			Id = id,
			ElementType = elementType,
			ParameterValueMessage = parameterValueMessage,
			FullName = fullName,
			Attributes = attributes.DistinctBy(a => a.Name).Select(a => a).ToList()
		};

		return parameterMessage;
	}
	
	/// <summary>
	/// Writes Name, ElementType as an integer, Id, Uid, FullName and the value message, but not
	/// Attributes. The resolver encodes the value to JSON text, which is parsed back into a node so
	/// it is embedded as JSON rather than as a quoted string.
	/// </summary>
	internal static JsonObject SerializeParameterMessage(this ParameterMessageDto parameterModel,
		IEnumerable<IValueMessageResolver> valueMessageResolvers)
	{
		ElementTypeDto elementType = parameterModel.ElementType;
		IValueMessageResolver? resolver = valueMessageResolvers.FirstOrDefault(x=>x.IsForElementType(elementType));
		if (resolver is null)
			resolver = new StringValueMessageResolver();
		var parameterValueMessageContent = resolver.GetMessageContent(parameterModel.ParameterValueMessage);
		// If the content is the JSON literal null, an empty object is written; text that is not
		// valid JSON makes Parse throw.
		JsonNode? parameterValueMessage = JsonNode.Parse(parameterValueMessageContent);
		if (parameterValueMessage is null)
			parameterValueMessage = new JsonObject();
		JsonObject result = new JsonObject
		{
			{ "Name", parameterModel.Name },
			{ "ElementType", (int)parameterModel.ElementType },
			{ "Id", parameterModel.Id },
			{ "ParameterValueMessage", parameterValueMessage },
			{ "Uid", parameterModel.Uid },
			{ "FullName", parameterModel.FullName }
		};
		return result;
	}

	/// <summary>
	/// Follows the same steps as the public overload but omits Uid and FullName. Being private, it
	/// is reached only through GetParameterMessages.
	/// </summary>
	private static JsonObject SerializeParameterMessage(this WriteParameterMessageDto parameterModel,
		List<IValueMessageResolver> valueMessageResolvers)
	{
		ElementTypeDto elementType = parameterModel.ElementType;
		IValueMessageResolver? resolver = valueMessageResolvers.FirstOrDefault(x=>x.IsForElementType(elementType));
		if (resolver is null)
			resolver = new StringValueMessageResolver();
		var parameterValueMessageContent = resolver.GetMessageContent(parameterModel.ParameterValueMessage);
		JsonNode? parameterValueMessage = JsonNode.Parse(parameterValueMessageContent);
		if (parameterValueMessage is null)
			parameterValueMessage = new JsonObject();
		JsonObject result = new JsonObject
		{
			{ "Name", parameterModel.Name },
			{ "ElementType", (int)parameterModel.ElementType },
			{ "Id", parameterModel.Id },
			{ "ParameterValueMessage" , parameterValueMessage }
		};
		return result;
	}
	
	/// <summary>
	/// Returns one JSON object per write parameter, in the order the DTO lists them.
	/// </summary>
	internal static JsonArray GetParameterMessages(this WriteParametersMessageBaseDto writeParametersMessageModel,
		List<IValueMessageResolver> valueMessageResolvers)
	{
		JsonArray  jsonArray= new JsonArray();
		
		foreach (WriteParameterMessageDto parameterDto in writeParametersMessageModel.Parameters)
		{
			JsonObject jsonParameter = parameterDto.SerializeParameterMessage(valueMessageResolvers);
			jsonArray.Add(jsonParameter);
		}
		
		
		return jsonArray;
	}
}
