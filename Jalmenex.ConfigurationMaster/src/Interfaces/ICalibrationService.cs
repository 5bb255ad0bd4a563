/*
 * Contract for starting and stopping calibration on a device. The asynchronous calls report
 * parameter write results, and the parameterless Stop needs no request message.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.Calibration;
using Jalmenex.ConfigurationMaster.Models;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    internal interface ICalibrationService
    {
        Task<WriteParametersResult> StartAsync(MessageBaseDto startCalibrationMessageDto);
        Task<WriteParametersResult> StopAsync(StopCalibrationMessageDto stopCalibrationMessageDto);
        void Stop();
    }
}
