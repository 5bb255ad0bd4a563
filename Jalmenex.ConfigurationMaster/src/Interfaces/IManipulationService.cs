/*
 * Contract for starting and stopping manipulation from request messages. StartAsync returns void,
 * so callers cannot await it, and the parameterless Stop needs no request.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Jalmenex.ConfigurationMaster.Messages.Manipulation;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    internal interface IManipulationService
    {
        void StartAsync(Messages.MessageBaseDto startMessageDto);
        void Stop(Messages.MessageBaseDto stopMessageDto);
        void Stop();
    }
}
