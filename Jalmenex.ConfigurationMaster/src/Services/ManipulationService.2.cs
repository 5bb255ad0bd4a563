/*
 * Adds a fixed set of device parameters, picked by communication id, to the periodic status poll
 * while a manipulation session runs, and removes them when it stops. StartAsync and both Stop
 * overloads rebuild the set from the device's current parameter list on every call. The message
 * DTOs are not read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;

namespace Jalmenex.ConfigurationMaster.Services
{
    internal class ManipulationService
        : IManipulationService
    {
        /// <summary>
        /// Ids are compared as text against CommunicationParameters.Id.ToString(), so each string
        /// must match that formatting exactly.
        /// </summary>
        private const string DiStateParameterUid = "1396992";
        private const string AccidentsParameterUid = "1321472";
        private const string ValvePositionParameterUid = "1404416";
        private const string ValveStateParametrUid = "1404160";
        internal const string ValveControlFloatParameterUid = "2321408";
        internal const string ValveControlEnumParameterUid = "1321728";
        readonly Type _type = typeof(ManipulationService);
        bool _readDeviceParameters = true;
        private readonly IDeviceStatusService _deviceStatusService;
        private readonly IDeviceAccessor _deviceAccessor;
        private readonly HashSet<string> _functionsDlParameterUids = new HashSet<string> { "1319424", "1319680", "1319936", "1904384", "1904640", "2874880", "2875136", "2875392" };
        private readonly HashSet<string> _bottomTableParameterUids = new HashSet<string> { "1391872", "1392640", "2890496", "2897152", "2895104", "2890240", "2892544", "2894848", "2897408" };

        public ManipulationService(IDeviceStatusService deviceStatusService, IDeviceAccessor deviceAccessor)
        {
            _deviceStatusService = deviceStatusService;
            _deviceAccessor = deviceAccessor;
        }

        /// <summary>
        /// Runs synchronously, and the status service picks up the added parameters on its next
        /// polling cycle.
        /// </summary>
        public void StartAsync(MessageBaseDto startMessageDto)
        {
            var manipulationParameters = GetManipulationDataParameters();
            _deviceStatusService.AddParametersToPeriodicalMessage(manipulationParameters);
        }

        public void Stop(MessageBaseDto stopMessageDto)
        {
            Stop();
        }

        /// <summary>
        /// Removal uses the parameters the device lists at this moment, matched by Parameter.Id in
        /// the status service.
        /// </summary>
        public void Stop()
        {
            var manipulationParameters = GetManipulationDataParameters();
            _deviceStatusService.RemoveParametersFromPeriodicalMessage(manipulationParameters);
        }      

        private List<Parameter> GetManipulationDataParameters()
        {
            // Set unions drop duplicates; the two groups of 8 and 9 plus the 6 single ids give 23
            // distinct strings, since none repeat.
            var parameterUids = _functionsDlParameterUids
                .Union(_bottomTableParameterUids)
                .Union(new HashSet<string> { AccidentsParameterUid })
                .Union(new HashSet<string> { ValvePositionParameterUid })
                .Union(new HashSet<string> { ValveStateParametrUid })
                .Union(new HashSet<string> { DiStateParameterUid }).Union(new HashSet<string> { ValveControlEnumParameterUid }).Union(new HashSet<string> { ValveControlFloatParameterUid }).ToHashSet();

            // Device parameters whose communication id is not in the set are skipped; with no
            // device set, the result is an empty list.
            var parameters = _deviceAccessor.GetParameters()
                .Where(x => parameterUids.Contains(x.CommunicationParameters.Id.ToString()))
                .Select(p => p).ToList() ?? new List<Parameter>();  

            return parameters;
        }
    }
}
