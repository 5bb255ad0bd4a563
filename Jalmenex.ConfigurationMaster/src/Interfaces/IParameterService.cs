/*
 * Contract for writing requested parameter values to a device through an accessor, and for
 * building the message DTO of a single parameter, with an optional protocol flag that defaults to
 * false.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Models;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    internal interface IParameterService
    {
        Task<WriteParametersResult> WriteDeviceParametersAsync(IDeviceAccessor deviceAccessor, WriteParametersMessageBaseDto configureDeviceData);
        ParameterMessageDto GetParameterMessage(Parameter parameter, bool isJalmenexDeviceProtocol = false);
    }
}
