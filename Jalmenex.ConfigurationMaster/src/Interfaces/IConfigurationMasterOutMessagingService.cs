/*
 * Contract that renders an outgoing message model into the text sent to the configuration tool.
 */
using Jalmenex.ConfigurationMaster.Models;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    internal interface IConfigurationMasterOutMessagingService
    {
        string GetMessageToConfigurationMaster(MessageModelBase configurationMasterCommunicationModel);
    }
}
