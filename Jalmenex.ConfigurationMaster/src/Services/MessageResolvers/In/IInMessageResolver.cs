/*
 * Contract for per-type decoders: IsDataSatisfied decides from the raw text whether this resolver
 * applies, and GetMessage then builds the typed DTO.
 */
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using System.Text.Json.Nodes;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.In
{
    internal interface IInMessageResolver
    {
        bool IsDataSatisfied(string messageContent);
        MessageBaseDto GetMessage(string messageContent);
    }
}
