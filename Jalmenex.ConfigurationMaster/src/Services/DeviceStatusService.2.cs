/*
 * Polls the device every two seconds on a background task and reports through an event whether it
 * answered. Start launches the loop with a fresh cancellation source. Stop cancels it, and
 * StopAsync also awaits the loop. Each cycle reads either the parameters registered through the
 * add and remove methods, kept in a concurrent dictionary keyed by parameter Id, or, when none are
 * registered, the device's first parameter. The read is raced against a five-second timeout, and
 * the outcome is passed as Online or Offline DeviceDataEventArgs to the handler given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using System.Collections.Concurrent;

namespace Jalmenex.ConfigurationMaster.Services
{
    internal class DeviceStatusService
        : IDeviceStatusService
    {
        readonly Type _type = typeof(DeviceStatusService);
        /// <summary>
        /// Pause before each check; because the delay comes first, the first check runs about 2 s
        /// after Start, and with a read taking up to 5 s one cycle can last about 7 s.
        /// </summary>
        readonly int _intervalInMs = 2000;
        /// <summary>
        /// Upper bound for one status read; once it passes, the cycle reports Offline with the
        /// message "Timeout" even if the read is still running.
        /// </summary>
        readonly TimeSpan _deviceWaitingTimeout = TimeSpan.FromMilliseconds(5000);
        private CancellationToken? _cancellationToken;
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationToken? _timeoutCancellationToken;
        private CancellationTokenSource _timeoutCancellationTokenSource;
        private Task _task;
        private ConcurrentDictionary<Guid, Parameter> _parameters = new ConcurrentDictionary<Guid, Parameter>();
        /// <summary>
        /// Private and set only from the constructor argument, so the handler passed there is the
        /// only one that receives status updates.
        /// </summary>
        private event EventHandler<DeviceDataEventArgs> OnDeviceStatus;
        private IDeviceAccessor _deviceAccessor { get; set; }

        public DeviceStatusService(EventHandler<DeviceDataEventArgs> onDeviceData, IDeviceAccessor deviceAccessor)
        {
            OnDeviceStatus = onDeviceData;
            _deviceAccessor = deviceAccessor;
        }

        public void Start()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _cancellationToken = _cancellationTokenSource.Token;
            _task = Task.Run(() => StartAsync(), _cancellationToken.Value);
        }

        private async Task StartAsync()
        {
            if (_cancellationToken == null)
            {
                return;
            }
            // A cancel during Task.Delay ends the task with TaskCanceledException instead of a
            // normal exit; StopAsync catches that.
            while (!_cancellationToken.Value.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(_intervalInMs), _cancellationToken.Value);
                // The check is awaited before the next delay starts, so two checks never overlap.
                await CheckDeviceStatus(_deviceAccessor);
            }
        }

        public async Task StopAsync()
        {
            var methodName = nameof(StopAsync);

            // Cancelling first is what lets the awaited loop finish; if Start was never called,
            // the task is null and the method returns.
            Stop();

            if(_task == null)
            {
                return;
            }
            try
            {
                await _task;
            }
            catch (TaskCanceledException ex)
            {
                // Cancelling during the delay is the usual way the loop ends, and it is logged
                // here rather than rethrown; any other exception from the loop reaches the caller.
                JalmenexLogging.LogErrorException(_type, methodName, string.Empty, ex);
            }
        }

        public void Stop()
        {
            _timeoutCancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Cancel();
        }

        public void AddParametersToPeriodicalMessage(List<Parameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                // An Id that is already registered keeps the first Parameter instance; registering
                // it again has no effect.
                if (!_parameters.ContainsKey(parameter.Id))
                {
                    _parameters.TryAdd(parameter.Id, parameter);
                }
            }
        }

        public void RemoveParametersFromPeriodicalMessage(List<Parameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                // Ids that are not registered are ignored.
                _parameters.TryRemove(parameter.Id, out var _);
            }
        }

        private async Task CheckDeviceStatus(IDeviceAccessor deviceAccessor)
        {
            var defaultParameter = GetDefaultParameter(deviceAccessor);
            // When the device lists no parameters, for example because no device is set, the cycle
            // ends without raising any event.
            if (defaultParameter == null)
            {
                return;
            }
            var deviceStatusParameters = new List<Parameter>() { defaultParameter };

            // Registered parameters replace the default one entirely; with two registered, the
            // cycle reads those two and not the device's first parameter.
            if (_parameters.Any())
            {
                deviceStatusParameters = _parameters.Values.ToList();
            }

            // The pre-built Timeout result is kept if the delay wins the race, which yields an
            // Offline event with the message "Timeout".
            var readResult = new ReadWriteResult(parameters: deviceStatusParameters,
                parametersWithValidationErrors: deviceStatusParameters,
                status: ReadWriteStatus.Timeout,
                "Timeout");
            var deviceStatusEventArgs = GetFailEventArgs(deviceAccessor, readResult, deviceStatusParameters);

            // A fresh timeout source is created for each cycle; Stop cancels it, which ends the
            // delay at once, so the cycle finishes quickly and reports Offline.
            _timeoutCancellationTokenSource = new CancellationTokenSource();
            _timeoutCancellationToken = _timeoutCancellationTokenSource.Token;

            try
            {
                var readTask = Task.Run(async () =>
                {
                    try
                    {
                        var readResult = await deviceAccessor.ReadAsync(deviceStatusParameters);
                        return readResult;
                    }
                    catch (Exception e)
                    {
                        // Exceptions from the read become a Timeout result carrying the exception
                        // message, so they end as an Offline event and are not thrown.
                        return new ReadWriteResult(parameters: deviceStatusParameters,
                          parametersWithValidationErrors: deviceStatusParameters,
                          status: ReadWriteStatus.Timeout,
                          e.Message);
                    }

                }, _timeoutCancellationToken.Value);

                var delayTask = Task.Delay(_deviceWaitingTimeout, _timeoutCancellationToken.Value);

                // WhenAny returns the first task to finish without throwing, even if that task was
                // cancelled.
                if (await Task.WhenAny(readTask, delayTask) == readTask)
                {
                    // The read task has already finished at this point, so .Result does not block.
                    readResult = readTask.Result;
                }
                else
                {
                    // The token is not passed to ReadAsync, so the read itself keeps running in
                    // the background and its result is not used.
                    _timeoutCancellationTokenSource.Cancel();
                }

                // Statuses other than Success, Timeout and Failed leave the pre-built Timeout
                // event args in place.
                if (readResult.Status == ReadWriteStatus.Success)
                {
                    deviceStatusEventArgs = GetSuccessEventArgs(deviceAccessor, readResult, deviceStatusParameters);
                }
                else if (readResult.Status == ReadWriteStatus.Timeout || readResult.Status == ReadWriteStatus.Failed)
                {
                    deviceStatusEventArgs = GetFailEventArgs(deviceAccessor, readResult, deviceStatusParameters);
                }
            }
            catch (Exception e)
            {
                // The message joins the exception text and the last result's message with "; ".
                deviceStatusEventArgs = GetFailEventArgs(deviceAccessor, readResult, e, deviceStatusParameters);
            }
            
            // Raised from the polling task, so handlers run on a thread-pool thread and not on the
            // thread that called Start.
            OnDeviceStatus?.Invoke(this, deviceStatusEventArgs);
        }

        private static DeviceDataEventArgs GetFailEventArgs(IDeviceAccessor deviceAccessor, ReadWriteResult readResult, Exception e, List<Parameter> periodicalParameters)
        {
            var message = e.Message + "; " + readResult?.Message;
            return GetEventArgs(deviceAccessor, DeviceStatus.Offline, message, periodicalParameters);
        }

        private static DeviceDataEventArgs GetFailEventArgs(IDeviceAccessor deviceAccessor, ReadWriteResult readResult, List<Parameter> periodicalParameters)
        {
            return GetEventArgs(deviceAccessor, DeviceStatus.Offline, readResult.Message, periodicalParameters);
        }

        private static DeviceDataEventArgs GetSuccessEventArgs(IDeviceAccessor deviceAccessor, ReadWriteResult readResult, List<Parameter> periodicalParameters)
        {
            return GetEventArgs(deviceAccessor, DeviceStatus.Online, readResult.Message, periodicalParameters);
        }

        private static DeviceDataEventArgs GetEventArgs(IDeviceAccessor deviceAccessor, DeviceStatus deviceStatus, string message, List<Parameter> periodicalParameters)
        {
            return new DeviceDataEventArgs(
                deviceId: deviceAccessor.GetDeviceId(),
                deviceName: deviceAccessor.GetDeviceName(),
                deviceStatus: deviceStatus,
                time: DateTime.Now,
                message: message,
                periodicalParameters: periodicalParameters);
        }

        private Parameter? GetDefaultParameter(IDeviceAccessor deviceAccessor)
        {
            // Null when the device's parameter list is empty.
            return deviceAccessor.GetParameters().FirstOrDefault();
        }
    }
}
