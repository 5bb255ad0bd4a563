/*
 * Creates a new named-pipe client on every call.
 */
namespace ConfigurationMaster.NamedPipe;

public class NamedPipeClientProvider : IClientProvider
{
    public IClient CreateClient(string channelName) => new NamedPipeClient(channelName);
}
