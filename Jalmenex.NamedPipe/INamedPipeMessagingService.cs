/*
 * Contract for opening named channels and sending text messages over them.
 */
using Jalmenex.NamedPipe.Models;

namespace Jalmenex.NamedPipe;

public interface INamedPipeMessagingService
{
    void OpenChannel(OpenChannelSettings settings);

    Task SendMessage(MessageToChannel message);
}
