/*
 * Carries the text of one received channel message to event handlers.
 */
namespace Jalmenex.NamedPipe.Models.EventArgs;

public class MessageReceivedEventArgs(string message) : System.EventArgs
{
    public string Message { get; } = message;
}
