/*
 * Bundles a channel name with the four callbacks the messaging service calls when the channel
 * starts, when a client connects, when a message arrives and when the client leaves.
 */
using Jalmenex.NamedPipe.Models.EventArgs;

namespace Jalmenex.NamedPipe.Models;

public class OpenChannelSettings(
    string channelName,
    EventHandler serverStarted,
    EventHandler clientConnected,
    EventHandler<MessageReceivedEventArgs> messageReceived,
    EventHandler disconnected)
{
    public string ChannelName { get; } = channelName;
    public EventHandler ServerStarted { get; } = serverStarted;
    public EventHandler ClientConnected { get; } = clientConnected;
    public EventHandler<MessageReceivedEventArgs> MessageReceived { get; } = messageReceived;
    public EventHandler Disconnected { get; } = disconnected;
}
