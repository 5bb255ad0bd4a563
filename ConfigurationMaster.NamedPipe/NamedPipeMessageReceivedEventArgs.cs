/*
 * Carries the text of one received channel message to handlers.
 */
namespace ConfigurationMaster.NamedPipe;

public class NamedPipeMessageReceivedEventArgs(string message) : EventArgs
{
    public string Message { get; } = message;
}
