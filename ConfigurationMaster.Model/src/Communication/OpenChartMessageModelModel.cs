/*
 * Message asking to open a chart for a set of parameter ids; the HashSet keeps each id only once.
 */
namespace ConfigurationMaster.Model.Communication;

public class OpenChartMessageModelModel : MessageModelBase
{
    public HashSet<Guid> ParameterIds { get; }

    public OpenChartMessageModelModel(HashSet<Guid> parameterIds, Guid messageId) : base(messageId, MessageType.OpenChart)
    {
        ParameterIds = parameterIds;
    }
}
