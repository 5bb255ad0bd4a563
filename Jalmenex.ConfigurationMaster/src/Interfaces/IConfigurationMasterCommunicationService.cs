/*
 * Public contract for the channel to the configuration tool: starting it, querying its channel,
 * connection and enabled state, configuring a device, and sending outgoing models.
 */
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    public interface IConfigurationMasterCommunicationService
    {
        Task ConfigureDeviceAsync(ConfigureDeviceModel configureDeviceModel);
        bool IsChannelOpen();
        bool IsConnected();
        bool IsEnabled();
        void Start();
        Task SendMessage(MessageModelBase data);
    }
}
