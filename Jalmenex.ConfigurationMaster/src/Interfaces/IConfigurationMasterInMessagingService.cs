/*
 * Contract that turns raw incoming message text into its typed message DTO.
 */
using Jalmenex.ConfigurationMaster.Messages;
using System.Text.Json;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    internal interface IConfigurationMasterInMessagingService
    {
        MessageBaseDto GetMessage(string messageContent);
    }
}
