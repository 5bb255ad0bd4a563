/*
 * Message of type OpenChart that carries parameter ids as a set, so duplicates collapse.
 */
namespace ConfigurationMaster.Messages;

internal class OpenChartMessageDto : MessageBaseDto
{
    public OpenChartMessageDto(HashSet<Guid> parameterIds, Guid messageId) : base(messageId, MessageTypeDto.OpenChart)
    {
        ParameterIds = parameterIds;
    }

    public HashSet<Guid> ParameterIds { get; }
}
