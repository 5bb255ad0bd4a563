/*
 * Contract for the periodic device-status message: starting and stopping it, synchronously or
 * asynchronously, and adding or removing the parameters it reports.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    internal interface IDeviceStatusService
    {
        void Start();
        Task StopAsync();
        void Stop();
        void AddParametersToPeriodicalMessage(List<Parameter> parameters);
        void RemoveParametersFromPeriodicalMessage(List<Parameter> parameters);
    }
}
