/*
 * Turns raw text received from the configuration master into a typed message. It asks a fixed list
 * of resolvers in order and uses the first one whose IsDataSatisfied accepts the text. If no
 * resolver accepts it, a MessageResolverNotFoundException is thrown carrying the text. The list is
 * built once in the constructor and only read afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Jalmenex.ConfigurationMaster.Exceptions;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.In;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.In.Calibration;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.In.Manipulation;
namespace Jalmenex.ConfigurationMaster.Services
{
    internal class ConfigurationMasterInMessagingService : IConfigurationMasterInMessagingService
    {
        private readonly IEnumerable<IInMessageResolver> _resolvers;
        internal ConfigurationMasterInMessagingService()
        {
            // Order matters because the first accepting resolver wins. Any text two resolvers
            // would accept is parsed by the one listed earlier.
            _resolvers = new List<IInMessageResolver>()
            {
                new WriteParametersMessageResolver(),
                new OpenChartInMessageResolver(),
                new BaseResponseInMessageResolver(),
                new StartCalibrationMessageResolver(),
                new StopCalibrationMessageResolver(),
                new StartManipulationMessageResolver(),
                new StopManipulationMessageResolver()
            };
        }

        public MessageBaseDto GetMessage(string messageContent)
        {
            // The coalescing throw makes an unrecognised message fail loudly instead of returning
            // null. The caller in the communication service catches this and reports it.
            var resolver = _resolvers.FirstOrDefault(r => r.IsDataSatisfied(messageContent))
                           ?? throw new MessageResolverNotFoundException(messageContent);

            return resolver.GetMessage(messageContent);
        }
    }
}
