/*
 * Turns a named-pipe receive event into a message model; also declares a bool-returning
 * SwitchDevice.
 */
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.NamedPipe;

namespace ConfigurationMaster.ConfigurerIntegration.Interfaces;

public interface IInMessageService
{
    MessageModelBase ResolveMessage(NamedPipeMessageReceivedEventArgs e);
    bool SwitchDevice();
}
