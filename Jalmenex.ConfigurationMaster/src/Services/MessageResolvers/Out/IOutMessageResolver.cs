/*
 * Contract for per-model encoders: IsSatisfied checks whether this resolver handles a given
 * outgoing model, and GetMessageContent renders that model to text.
 */
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out
{
    internal interface IOutMessageResolver
    {
        bool IsSatisfied(MessageModelBase configurationMasterCommunicationModelBase);
        string GetMessageContent(MessageModelBase configurationMasterCommunicationModelBase);
    }
}
