/*
 * Starts and stops calibration on the current device by writing the parameters carried in the
 * start or stop message. It also adds four fixed parameters to the device status service's
 * periodic message, or removes them. Parameters are added only after a start write succeeds, but
 * Stop always removes them, including after a failed stop write and when called directly on
 * disconnect. The device accessor and status service are supplied by the caller, while the
 * parameter service is created here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Messages.Calibration;
using Jalmenex.ConfigurationMaster.Messages.StartCalibration;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Models;
namespace Jalmenex.ConfigurationMaster.Services
{
    internal class CalibrationService : ICalibrationService
    {
        /// <summary>
        /// These four identifiers are compared with the string form of each device parameter's
        /// CommunicationParameters.Id in GetCalibrationParameters.
        /// </summary>
        private const string TravelTimeParameterUid = "1321216";
        private const string CalibrationStageParameterUid = "2888448";
        private const string ValvePositionParameterUid = "1404416";
        private const string AccidentsParameterUid = "1321472";

        private IDeviceStatusService _deviceStatusService;
        private IDeviceAccessor _deviceAccessor;
        private readonly IParameterService _parameterService = new ParameterService();

        public CalibrationService(IDeviceStatusService deviceStatusService, IDeviceAccessor deviceAccessor)
        {
            _deviceStatusService = deviceStatusService;
            _deviceAccessor = deviceAccessor;
        }

        public async Task<WriteParametersResult> StartAsync(MessageBaseDto messageBaseDto)
        {
            // A message of any other type is replaced by an empty StartCalibrationMessageDto for
            // the current device that keeps the incoming MessageId. The write then carries no
            // parameters, and the periodic list can still be extended if it reports no error.
            var startCalibrationMessageDto = messageBaseDto as StartCalibrationMessageDto ?? new StartCalibrationMessageDto(_deviceAccessor.GetDeviceId(), new List<WriteParameterMessageDto>(), messageBaseDto.MessageId, false);
            var result = await _parameterService.WriteDeviceParametersAsync(_deviceAccessor, startCalibrationMessageDto);
            // Calibration parameters are added to periodic polling only when the start write
            // reports no error.
            if (!result.IsError)
            {
                List<Parameter> parameters = GetCalibrationParameters();
                _deviceStatusService.AddParametersToPeriodicalMessage(parameters);
            }

            return result;
        }

        public async Task<WriteParametersResult> StopAsync(StopCalibrationMessageDto stopCalibrationMessageDto)
        {
            var result = await _parameterService.WriteDeviceParametersAsync(_deviceAccessor, stopCalibrationMessageDto);
            // Runs whatever the write result is, so the parameters leave the periodic message even
            // if writing the stop parameters failed.
            Stop();
            return result;
        }

        public void Stop()
        {
            List<Parameter> parameters = GetCalibrationParameters();
            _deviceStatusService.RemoveParametersFromPeriodicalMessage(parameters);
        }

        private List<Parameter> GetCalibrationParameters()
        {
            // Uses a set so each device parameter is checked with one hash lookup. Parameters the
            // device lacks are simply absent from the result.
            var parameterUids = new HashSet<string> {
                TravelTimeParameterUid,
                CalibrationStageParameterUid,
                ValvePositionParameterUid,
                AccidentsParameterUid
            };

            return _deviceAccessor.GetParameters()
                .Where(x => parameterUids.Contains(x.CommunicationParameters.Id.ToString()))
                .Select(p => p)
                .ToList() ?? new List<Parameter>();
        }
    }
}
