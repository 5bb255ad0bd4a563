/*
 * Writes an open-chart request as JSON text holding MessageType as an integer, MessageId and the
 * ParameterIds array.
 */
using System.Text.Json.Nodes;
using ConfigurationMaster.Messages;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json;

internal static class OpenChartMessageExtensions
{
	internal static string SerializeOpenChartOutMessage(this OpenChartMessageDto openChartMessageModel)
	{
		var parameterIds= new JsonArray();
		HashSet<Guid> ids = openChartMessageModel.ParameterIds;
		int messageType = (int)openChartMessageModel.MessageType;
		Guid messageId = openChartMessageModel.MessageId;
		
		// Because the source is a set, each id appears once; the array follows the HashSet's
		// enumeration order, which is neither sorted nor guaranteed to be insertion order.
		foreach (Guid parameterId in ids)
		{
			parameterIds.Add(parameterId);
		}
		
		JsonObject jsonOutMessage= new JsonObject();
		jsonOutMessage.Add("MessageType", messageType);
		jsonOutMessage.Add("MessageId", messageId);
		jsonOutMessage.Add("ParameterIds",parameterIds);

		return jsonOutMessage.ToString();
	}
}
