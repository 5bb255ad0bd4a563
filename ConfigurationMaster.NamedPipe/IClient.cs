/*
 * Contract for a channel client: Connect starts it, events report progress and messages, and Send
 * writes one.
 */
namespace ConfigurationMaster.NamedPipe;

public interface IClient
{
    event EventHandler? ClientStarted;
    event EventHandler? ConnectedToServer;
    event EventHandler<NamedPipeMessageReceivedEventArgs>? MessageReceived;
    event EventHandler? Disconnected;

    void Connect();

    Task Send(string message);
}
