/*
 * Talks Modbus over TCP to a device whose Address is read as "ip:port", borrowing a socket from
 * CommunicationPool for the work. Parameter reads, writes and updates all follow one path: take a
 * pooled connection, wrap its transport in a Modbus IP master, confirm through CheckIsOnline that
 * the expected device answers, run the shared Modbus helper, and hand the connection back in a
 * finally block. GetModbusMaster and LockConnection instead keep the connection in _ipConnection,
 * where the raw data methods use it until ReleaseModbusMaster or ReleaseConnection returns it.
 * Ping polls ICMP in a timer-bounded loop, and the attribute methods throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using CommonMxCommunication;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Services;
using CommunicationManager;
using DevExpress.Mvvm;
using Modbus.Device;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ProjectClasses;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace MxCommunicationTcp
{
    [DataContract(IsReference = true)]
    public class MxTcpDeviceCommunication : MxDeviceCommunication
    {
        /// <summary>
        /// 180000 ms is three minutes, the whole window in which Ping keeps retrying; with a 10
        /// second pause between attempts, roughly 18 attempts fit.
        /// </summary>
        private const int PingTimeoutMSec = 180000;
        private const int PingIntervalSec = 10;

        /// <summary>
        /// Modbus unit identifier given to the base class and to every Modbus helper call, so each
        /// TCP endpoint is addressed as the device at unit 1.
        /// </summary>
        private const int SlaveAddress = 1;

        /// <summary>
        /// Holds the connection taken by GetModbusMaster or LockConnection; the raw data methods
        /// dereference it, so they only work while it is held.
        /// </summary>
        private TcpConnection _ipConnection;

        /// <summary>
        /// Recreated on each Ping call; OnTimedEvent compares against it so only the current call's
        /// timer can end the loop.
        /// </summary>
        private System.Timers.Timer PingTimer { get; set; }
        /// <summary>
        /// Set false at the start of Ping and true by OnTimedEvent when the window elapses; the
        /// ping loop checks it before each attempt.
        /// </summary>
        private bool IsPingExpired { get; set; }

        internal MxTcpDeviceCommunication(string address, string port, string version = "", AlgorithmParameters algorithmParameters = null) 
            : base(SlaveAddress, address, port, version, algorithmParameters, true)
        {}

        /// <summary>
        /// Copies the supplied services into a new dictionary, so later changes to the caller's
        /// collection don't reach it, then gives this instance to each service that requires a
        /// communication object.
        /// </summary>
        internal MxTcpDeviceCommunication(string address, string port,
            IReadOnlyDictionary<string, IDeviceService> services, string version = "",
            AlgorithmParameters algorithmParameters = null) : this(address, port, version, algorithmParameters)
        {
            _availableServices = services.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            foreach (var com in _availableServices.Values.OfType<ICommunicationRequiredService>())
                com.Communication = this;
        }

        public override ICommunicationSettings GetCommunicationSettings()
        {
            TcpCommunicationSettings pars = new TcpCommunicationSettings
            {
                IpAddress = Address.Split(':').FirstOrDefault(),
                IpPort = Address.Split(':').Last()
            };
            return pars;
        }

        public override async Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
        {
            var parametersToWrite = parameters.ToList();

            try
            {
                // The same "ip:port" split feeds IPAddress.Parse and int.Parse; malformed text
                // throws FormatException here, which neither catch clause below converts.
                var ipConnection = await CommunicationPool.GetTcpConnection(
                    IPAddress.Parse(Address.Split(':').FirstOrDefault()),
                    int.Parse(Address.Split(':').Last()));
                try
                {
                    // A new master is built on the pooled transport for each call, and both its
                    // read and write timeouts take ModbusReadTimeout.
                    var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                    master.Transport.ReadTimeout = DeviceModbusConnection.ModbusReadTimeout;
                    master.Transport.WriteTimeout = DeviceModbusConnection.ModbusReadTimeout;

                    // Nothing is written unless the expected device answers: a conflict seen
                    // through a gateway passes true, one seen through the network passes false,
                    // and any other state that is not Connected counts as offline.
                    var onlineStatus = await CheckIsOnline(master);
                    if (onlineStatus == DeviceOnlineStatus.AnotherDeviceByMThroughGateway)
                        throw new DeviceConflictException(Address, CurrentDevice.Id, true);

                    if (onlineStatus == DeviceOnlineStatus.AnotherDeviceByMThroughNetwork)
                        throw new DeviceConflictException(Address, CurrentDevice.Id, false);

                    if (onlineStatus != DeviceOnlineStatus.Connected)
                        throw new DeviceOfflineException(Address);

                    return await WriteModbusParameters(master, SlaveAddress, parametersToWrite);
                }
                finally
                {
                    // Runs on success and on every exception, so the pooled connection goes back
                    // even when the online check throws.
                    CommunicationPool.ReleaseConnection(ipConnection);
                }
            }
            catch (InvalidOperationException)
            {
                // InvalidOperationException and TimeoutException raised anywhere in the try block
                // both reach callers as DeviceOfflineException for this address.
                throw new DeviceOfflineException(Address);
            }
            catch (TimeoutException )
            {
                throw new DeviceOfflineException(Address);
            }
        }

        /// <summary>
        /// Same acquire, check and release sequence as WriteParameters, returning what
        /// ReadModbusParametersValues reads, keyed by parameter.
        /// </summary>
        public override async Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters)
        {
            try
            {
                var ipConnection = await CommunicationPool.GetTcpConnection(
                    IPAddress.Parse(Address.Split(':').FirstOrDefault()),
                    int.Parse(Address.Split(':').Last()));
                try
                {
                    var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                    master.Transport.ReadTimeout = DeviceModbusConnection.ModbusReadTimeout;
                    master.Transport.WriteTimeout = DeviceModbusConnection.ModbusReadTimeout;

                    var onlineStatus = await CheckIsOnline(master);
                    if (onlineStatus == DeviceOnlineStatus.AnotherDeviceByMThroughGateway)
                        throw new DeviceConflictException(Address, CurrentDevice.Id, true);

                    if (onlineStatus == DeviceOnlineStatus.AnotherDeviceByMThroughNetwork)
                        throw new DeviceConflictException(Address, CurrentDevice.Id, false);

                    if (onlineStatus != DeviceOnlineStatus.Connected)
                        throw new DeviceOfflineException(Address);

                    return await ReadModbusParametersValues(master, SlaveAddress, parameters);
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(ipConnection);
                }
            }
            catch (InvalidOperationException)
            {
                throw new DeviceOfflineException(Address);
            }
            catch (TimeoutException)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        /// <summary>
        /// Not async, so the NotSupportedException is thrown at the call itself rather than stored
        /// in a returned task.
        /// </summary>
        public override Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes,
            IEnumerable<Parameter> parametersWithAttributes)
        {
            throw new NotSupportedException();
        }

        public override Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes,
            IEnumerable<Parameter> parametersWithAttributes)
        {
            throw new NotSupportedException();
        }

        public override Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes,
            IEnumerable<Parameter> parametersWithAttributes)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the whole configuration through DeviceModbusConnection without the online check
        /// the parameter methods make, and only TimeoutException is turned into
        /// DeviceOfflineException.
        /// </summary>
        public override async Task<Device> RereadDevice(string password, CancellationToken cancellationToken)
        {
            try
            {
                var ipConnection = await CommunicationPool.GetTcpConnection(
                    IPAddress.Parse(Address.Split(':').FirstOrDefault()),
                    int.Parse(Address.Split(':').Last()));
                try
                {
                    var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                    master.Transport.ReadTimeout = DeviceModbusConnection.ModbusReadTimeout;
                    master.Transport.WriteTimeout = DeviceModbusConnection.ModbusReadTimeout;

                    DeviceModbusConnection deviceConnection = new DeviceModbusConnection(master, SlaveAddress);
                    return await deviceConnection.ReadConfigurationAsync(this, password,
                        new List<AdditionalStatus>(), cancellationToken);
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(ipConnection);
                }
            }
            catch (TimeoutException)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        /// <summary>
        /// Pings the IP part of Address every PingIntervalSec seconds until a reply succeeds (true)
        /// or the timer expires (false). A cancelled token makes Task.Delay throw
        /// TaskCanceledException, so cancellation ends in an exception, not false.
        /// </summary>
        public override async Task<bool> Ping(CancellationToken cancellationToken)
        {
            // OnTimedEvent stops the timer on its first Elapsed event.
            PingTimer = new System.Timers.Timer(PingTimeoutMSec){AutoReset = true};
            PingTimer.Start();
            PingTimer.Elapsed += OnTimedEvent;
            IsPingExpired = false;

            // Disposes the timer and the Ping sender on every exit, including the early return and
            // cancellation.
            using (PingTimer)
            using (var pingSender = new Ping())
            {
                while (!IsPingExpired)
                {
                    // Only the host is pinged and the port plays no part, so success shows the
                    // host is reachable, not that its Modbus service answers.
                    var reply = await pingSender.SendPingAsync(IPAddress.Parse(Address.Split(':').FirstOrDefault()));

                    if (reply.Status == IPStatus.Success)
                    {
                        PingTimer.Stop();
                        return true;
                    }

                    await Task.Delay(TimeSpan.FromSeconds(PingIntervalSec), cancellationToken);
                }
            }

            // Reached only after the timer has set IsPingExpired.
            return false;
        }

        /// <summary>
        /// Runs on a thread-pool thread when the timer elapses.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            var timer = (System.Timers.Timer)source;
            timer.Stop();
            // A later Ping call replaces PingTimer, so events from an earlier call's timer are
            // stopped here without ending the current loop.
            if (timer == PingTimer)
                IsPingExpired = true;
        }

        public override async Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters)
        {
            try
            {
                var ipConnection = await CommunicationPool.GetTcpConnection(
                    IPAddress.Parse(Address.Split(':').FirstOrDefault()),
                    int.Parse(Address.Split(':').Last()));
                try
                {
                    var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                    master.Transport.ReadTimeout = DeviceModbusConnection.ModbusReadTimeout;
                    master.Transport.WriteTimeout = DeviceModbusConnection.ModbusReadTimeout;

                    var onlineStatus = await CheckIsOnline(master);
                    if (onlineStatus == DeviceOnlineStatus.AnotherDeviceByMThroughGateway)
                        throw new DeviceConflictException(Address, CurrentDevice.Id, true);

                    if (onlineStatus == DeviceOnlineStatus.AnotherDeviceByMThroughNetwork)
                        throw new DeviceConflictException(Address, CurrentDevice.Id, false);

                    if (onlineStatus != DeviceOnlineStatus.Connected)
                        throw new DeviceOfflineException(Address);

                    return await UpdateModbusParameters(master, SlaveAddress, parameters);
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(ipConnection);
                }
            }
            catch (TimeoutException)
            {
                throw new DeviceOfflineException(Address);
            }
            catch (InvalidOperationException)
            {
                throw new DeviceOfflineException(Address);
            }
        }
        /// <summary>
        /// Unlike the per-call methods, the connection stays in _ipConnection after return and the
        /// caller must call ReleaseModbusMaster; any failure while acquiring it, a malformed
        /// address included, becomes DeviceOfflineException.
        /// </summary>
        public override async Task<ModbusMaster> GetModbusMaster()
        {
            try
            {
                _ipConnection = 
                    await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address.Split(':').FirstOrDefault()),
                    int.Parse(Address.Split(':').Last()));
            }
            catch (Exception)
            {
                throw new DeviceOfflineException(Address);
            }
            var master = ModbusIpMaster.CreateIp(_ipConnection.Transport);
            master.Transport.ReadTimeout = DeviceModbusConnection.ModbusReadTimeout;
            master.Transport.WriteTimeout = DeviceModbusConnection.ModbusReadTimeout;

            return master;
        }
        /// <summary>
        /// Returns the held connection to the pool and clears the field, so raw data calls throw
        /// NullReferenceException until a new connection is taken.
        /// </summary>
        public override void ReleaseModbusMaster()
        {
            CommunicationPool.ReleaseConnection(_ipConnection);
            _ipConnection = null;
        }

        protected override MxDeviceCommunication CopyBaseCommunication()
        {
            string ip = Address.Split(':').FirstOrDefault();
            string port = Address.Split(':').Last();
            return new MxTcpDeviceCommunication(ip, port);
        }

        /// <summary>
        /// These pass straight to the held connection, so GetModbusMaster or LockConnection must
        /// run first.
        /// </summary>
        public override async Task WriteDataAsync(byte[] message)
        {
            await _ipConnection.WriteDataAsync(message);
        }
        public override async Task<byte[]> ReadDataAsync()
        {
            return await _ipConnection.ReadDataAsync();
        }
        public override async Task<byte[]> ReadDataAsync(int count)
        {
            return await _ipConnection.ReadDataAsync(count);
        }

        /// <summary>
        /// Keeps a pooled connection in _ipConnection for the raw data methods;
        /// DeviceConflictException passes through unchanged, any other failure becomes
        /// DeviceOfflineException.
        /// </summary>
        public override async Task LockConnection()
        {
            try
            {
                _ipConnection = 
                    await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address.Split(':').FirstOrDefault()),
                        int.Parse(Address.Split(':').Last()));
            }
            catch (DeviceConflictException)
            {
                throw;
            }
            catch (Exception)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        /// <summary>
        /// Returns the held connection to the pool but, unlike ReleaseModbusMaster, leaves
        /// _ipConnection set.
        /// </summary>
        public override void ReleaseConnection()
        {
            CommunicationPool.ReleaseConnection(_ipConnection);

        }

    }
}
