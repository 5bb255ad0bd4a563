/*
 * Pairs a message text with the name of the channel it targets.
 */
namespace Jalmenex.NamedPipe.Models;

public class MessageToChannel(string channelName, string message)
{
    public string ChannelName { get; } = channelName;
    public string Message { get; } = message;
}
