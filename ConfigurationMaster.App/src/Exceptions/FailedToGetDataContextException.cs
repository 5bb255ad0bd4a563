/*
 * Signals a missing or mistyped data context, naming the expected type.
 */
namespace ConfigurationMaster.App.Exceptions;

public class FailedToGetDataContextException : AppExceptionBase
{
    public FailedToGetDataContextException(string viewModelName)
        : base($"Failed to get {viewModelName}")
    {
    }
}
