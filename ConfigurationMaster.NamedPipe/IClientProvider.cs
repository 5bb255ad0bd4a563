/*
 * Builds one channel client for a given channel name.
 */
namespace ConfigurationMaster.NamedPipe;

public interface IClientProvider
{
    IClient CreateClient(string channelName);
}
