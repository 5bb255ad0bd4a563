/*
 * Contract for the link to the configurer: Start takes listen-channel settings, SendMessage passes
 * a model along with a callback for the reply model, and OnDisconnected reports loss of
 * connection.
 */
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration.Interfaces;

public interface ICommunicationService
{
    void Start(ListenChannelSettings listenChannelSettings);
    Task SendMessage(MessageModelBase outMessageModelBase, Func<MessageModelBase, Task> responseAction);
    void ReceiveTestDevice();

    void ReceiveTestManipulationData(List<ParameterMessageModel> sourceParameters);

    bool IsConnected();
    event EventHandler OnDisconnected;
}
