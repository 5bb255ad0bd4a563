/*
 * Response to a write request. It links to the request through the base RequestId, names the
 * device, and lists one result per written parameter. The base IsError can mark the whole write as
 * failed, while each parameter result carries its own error text.
 */
namespace ConfigurationMaster.Model.Communication.WriteParametersResult;

public class WriteParametersResultMessageModel : BaseResponseMessageModel
{
    internal List<WriteParameterValueResultMessage> WriteValueResults { get; }
    
    internal Guid DeviceId { get; }
    
    internal string DeviceName { get; }

    /// <summary>
    /// The constructor is internal, so only this assembly builds results.
    /// </summary>
    internal WriteParametersResultMessageModel(
        List<WriteParameterValueResultMessage> writeValueResults,
        bool isError,
        string errorMessage,
        Guid deviceId,
        string deviceName,
        Guid messageId,
        Guid requestId) : base(messageId, requestId, MessageType.WriteParametersResult, isError, errorMessage)
    {
        WriteValueResults = writeValueResults;
        DeviceId = deviceId;
        DeviceName = deviceName;
    }
}

public class WriteParameterValueResultMessage
{
    public Guid ParameterId { get; }
    public string ParameterName { get; }
    public bool IsError { get; }
    public string ErrorText { get; }
    public string Description { get; }

    public WriteParameterValueResultMessage(Guid parameterId, string parameterName, string description, string errorText)
    {
        ParameterId = parameterId;
        ParameterName = parameterName;
        Description = description;
        ErrorText = errorText;
        // Any text other than whitespace marks the entry failed: null, empty or "  " gives false,
        // while "timeout" gives true.
        IsError = !string.IsNullOrWhiteSpace(ErrorText);
    }
}
