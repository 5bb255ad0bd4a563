/*
 * Result of writing one parameter, flagged as an error whenever it has error text.
 */
namespace ConfigurationMaster.Messages.WriteParametersResult;

internal class WriteParameterValueResultMessageDto
{
    public WriteParameterValueResultMessageDto(Guid parameterId, string parameterName, string description,
        string errorText)
    {
        ParameterId = parameterId;
        ParameterName = parameterName;
        Description = description;
        ErrorText = errorText;
        // Runs after ErrorText is assigned; null, empty or whitespace-only text gives false, and
        // text such as "timeout" gives true.
        IsError = !string.IsNullOrWhiteSpace(ErrorText);
    }

    public Guid ParameterId { get; }
    public string ParameterName { get; }
    public bool IsError { get; }
    public string ErrorText { get; }
    public string Description { get; }
}
