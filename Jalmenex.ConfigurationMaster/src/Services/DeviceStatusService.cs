/*
 * Polls the current device in the background and raises a status event after each check. Start
 * launches a loop that waits two seconds, then reads either the registered parameters or, when
 * none are registered, the device's first parameter as a ping. Each read races a five-second
 * timeout: success reports the device Online, while errors, timeouts and exceptions report it
 * Offline with a message. Stop cancels the loop and any pending timeout, and StopAsync also waits
 * for the loop to end.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Jalmenex.ConfigurationMaster.Services
{
    internal class DeviceStatusService : IDeviceStatusService
    {
        /// <summary>
        /// Событие статуса устройства.
        /// </summary>
        private event EventHandler<DeviceDataEventArgs> OnDeviceStatus;

        /// <summary>
        /// Токен отмены таймера.
        /// </summary>
        private CancellationToken? _cancellationToken;

        /// <summary>
        /// Источник токена отмены таймера.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private IDeviceAccessor _deviceAccessor { get; set; }

        /// <summary>
        /// Токен отмены таймера ожидания.
        /// </summary>
        private CancellationToken? _timeoutCancellationToken;

        /// <summary>
        /// Источник токена отмены таймера ожидания.
        /// </summary>
        private CancellationTokenSource _timeoutCancellationTokenSource;

        /// <summary>
        /// Задача ожидания статуса устройства.
        /// </summary>
        private Task _task;

        /// <summary>
        /// Тип класса для формирования события.
        /// </summary>
        private Type _type = typeof(DeviceStatusService);

        /// <summary>
        /// Интервал отправки синхронизации.
        /// </summary>
        private readonly int _intervalInMs = 2000;

        /// <summary>
        /// Время, через которое связь будет считаться потерянной (ms).
        /// </summary>
        private readonly TimeSpan _deviceWaitingTimeout = TimeSpan.FromMilliseconds(5000);

        /// <summary>
        /// Parameters read on every cycle, keyed by Id; the concurrent dictionary lets callers add
        /// or remove them while the loop runs.
        /// </summary>
        private ConcurrentDictionary<Guid, Parameter> _parameters = new ConcurrentDictionary<Guid, Parameter>();

        /// <summary>
        /// The handler given here receives every status event. The accessor is asked for the device
        /// on each cycle, so a device set later is picked up.
        /// </summary>
        public DeviceStatusService(EventHandler<DeviceDataEventArgs> onDeviceData, IDeviceAccessor deviceAccessor)
        {
            OnDeviceStatus = onDeviceData;
            _deviceAccessor = deviceAccessor;
        }

        #region public methods

        public void Start()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _cancellationToken = _cancellationTokenSource.Token;

            _task = Task.Run(() => StartAsync(), _cancellationToken.Value);
        }

        public async Task StopAsync()
        {
            var methodName = nameof(StopAsync);

            // Cancels first, so the awaited loop wakes from its delay instead of running another
            // cycle.
            Stop();

            if (_task == null)
            {
                return;
            }

            try
            {
                // The cancelled Task.Delay ends the loop with a TaskCanceledException, which
                // surfaces here and is logged rather than rethrown.
                await _task;
            }
            catch (TaskCanceledException ex)
            {
                JalmenexLogging.LogErrorException(_type, methodName, string.Empty, ex);
            }
        }

        public void Stop()
        {
            // Cancelling the timeout source ends the wait of a check in progress, which then
            // reports Offline with the Timeout message right away.
            _timeoutCancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Cancel();
        }

        public void AddParametersToPeriodicalMessage(List<Parameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                // Ids already present are skipped, so the first Parameter instance registered for
                // an id stays.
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
                // Ids that are not registered are ignored; once the last one is removed, cycles
                // fall back to the default parameter.
                _parameters.TryRemove(parameter.Id, out var p);
            }
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Периодически проверяет статус устройства до отмены.
        /// </summary>
        private async Task StartAsync()
        {
            // Without a token, Start has not run and there is nothing to poll.
            if (!_cancellationToken.HasValue)
            {
                return;
            }

            while (!_cancellationToken.Value.IsCancellationRequested)
            {
                // The delay comes before the check, so the first event arrives about two seconds
                // after Start, and a cycle lasts two seconds plus the read, up to seven seconds
                // when the timeout wins.
                await Task.Delay(TimeSpan.FromMilliseconds(_intervalInMs), _cancellationToken.Value);
                await CheckDeviceStatus(_deviceAccessor);
            }
        }

        /// <summary>
        /// Пингует устройство.
        /// </summary>
        /// <param name="deviceAccessor">Объект устройства.</param>
        private async Task CheckDeviceStatus(IDeviceAccessor deviceAccessor)
        {
            var autoDetectParameter = GetDefaultParameter(deviceAccessor);
            // With no device set, or a device with no parameters, this cycle raises no event at
            // all.
            if (autoDetectParameter == null) { return; }

            var deviceStatusParameters = new List<Parameter> { autoDetectParameter };
            if (_parameters.Any())
            {
                // Registered parameters replace the default one rather than adding to it, and the
                // snapshot fixes the list for this cycle.
                deviceStatusParameters = _parameters.Values.ToList();
            }

            // Preset to a ReadError with the message Timeout, so when the timeout wins the race
            // the event reports Offline with that message.
            var readResult = new ReadWriteResult(deviceStatusParameters, deviceStatusParameters, ReadWriteStatus.ReadError, "Timeout");
            var deviceStatusEventArgs = GetFailEventArgs(deviceAccessor, readResult, deviceStatusParameters);

            _timeoutCancellationTokenSource = new CancellationTokenSource();
            _timeoutCancellationToken = _timeoutCancellationTokenSource.Token;

            try
            {
                var readTask = Task.Run(async () =>
                {
                    try
                    {
                        return await deviceAccessor.ReadAsync(deviceStatusParameters);
                    }
                    catch (Exception e)
                    {
                        // An exception from the read becomes a ReadError result carrying its
                        // message, so a failing read still completes the race instead of faulting
                        // it.
                        return new ReadWriteResult(deviceStatusParameters, deviceStatusParameters, ReadWriteStatus.ReadError, e.Message);
                    }
                }, _timeoutCancellationToken.Value);

                var timeoutTask = Task.Delay(_deviceWaitingTimeout, _timeoutCancellationToken.Value);

                // A read that returns within five seconds supplies the result; a read taking six
                // seconds loses to the delay, and the preset Timeout result is kept.
                if (await Task.WhenAny(readTask, timeoutTask) == readTask)
                {
                    readResult = readTask.Result;
                }
                else
                {
                    _timeoutCancellationTokenSource.Cancel(); // Cancel the task if timeout occurred
                }

                // Any status other than Success, ReadError or ReadPartialError keeps the preset
                // Offline args built from the Timeout result.
                if (readResult.Status == ReadWriteStatus.Success)
                {
                    deviceStatusEventArgs = GetSuccessEventArgs(deviceAccessor, readResult, deviceStatusParameters);
                }
                else if (readResult.Status == ReadWriteStatus.ReadError
                        || readResult.Status == ReadWriteStatus.ReadPartialError)
                {
                    deviceStatusEventArgs = GetFailEventArgs(deviceAccessor, readResult, deviceStatusParameters);
                }
            }
            catch (Exception e)
            {
                // An exception in the race or while building the args reports Offline with both
                // messages joined, for example error; Timeout.
                deviceStatusEventArgs = GetFailEventArgs(deviceAccessor, readResult, e, deviceStatusParameters);
            }

            // Raised once per completed cycle on a thread-pool thread, not on the thread that
            // called Start.
            OnDeviceStatus?.Invoke(this, deviceStatusEventArgs);
        }

        private static DeviceDataEventArgs GetFailEventArgs(IDeviceAccessor deviceAccessor,
            ReadWriteResult readResult,
            Exception e, List<Parameter> periodicalParameters)
        {
            // The null-conditional keeps the exception message when there is no result, giving
            // text such as error; with nothing after it.
            var resultMessage = e.Message + "; " + readResult?.Message;
            
            return GetEventArgs(deviceAccessor, DeviceStatus.Offline, resultMessage, periodicalParameters);
        }
        private static DeviceDataEventArgs GetFailEventArgs(IDeviceAccessor deviceAccessor,
            ReadWriteResult readResult,
            List<Parameter> periodicalParameters)
        {
            return GetEventArgs(deviceAccessor, DeviceStatus.Offline, readResult.Message, periodicalParameters);
        }

        private static DeviceDataEventArgs GetSuccessEventArgs(IDeviceAccessor deviceAccessor,
            ReadWriteResult readResult,
            List<Parameter> periodicalParameters)
        {
            return GetEventArgs(deviceAccessor, DeviceStatus.Online, readResult.Message, periodicalParameters);
        }

        private static DeviceDataEventArgs GetEventArgs(IDeviceAccessor deviceAccessor,
            DeviceStatus deviceStatus, string message,
            List<Parameter> periodicalParameters)
        {
            // Every event is stamped with local time and carries the parameter list that was read,
            // whatever the outcome.
            return new DeviceDataEventArgs(deviceAccessor.GetDeviceId(),
                deviceAccessor.GetDeviceName(),
                deviceStatus,
                DateTime.Now,
                message,
                periodicalParameters);
        }

        private Parameter GetDefaultParameter(IDeviceAccessor deviceAccessor)
        {
            return deviceAccessor.GetParameters().FirstOrDefault();
        }

        #endregion private methods
    }
}
