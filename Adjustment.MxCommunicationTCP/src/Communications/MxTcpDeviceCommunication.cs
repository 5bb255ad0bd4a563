/*
 * Reads and writes Modbus parameters of a device over TCP as slave 1. Each operation borrows a
 * connection from CommunicationPool for the host and port parsed from Address, builds a
 * ModbusIpMaster on its transport with 1500 ms read and write timeouts, does its work, and returns
 * the connection in a finally block. GetModbusMaster and ReleaseModbusMaster split that borrow
 * across two calls and hold the connection in a field between them.
 */
using Adjustment.CommunicationManager;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
using CommonMxCommunication;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Services;
using Modbus.Device;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Adjustment.MxCommunicationTCP.Communications
{
    public class MxTcpDeviceCommunication : MxDeviceCommunication
    {
        private const int SlaveAddress = 1;
        
        /// <summary>
        /// Connection borrowed by GetModbusMaster and held until ReleaseModbusMaster; null before
        /// the first borrow and after each release.
        /// </summary>
        private TcpConnection _ipConnection;
       
        internal MxTcpDeviceCommunication(string address, string port)
            : base(SlaveAddress, address, port)
        {
            
        }

        /// <summary>
        /// Copies the given entries into a new dictionary, so later changes to the caller's
        /// dictionary don't reach this instance, then points every service that needs a
        /// communication at this instance.
        /// </summary>
        internal MxTcpDeviceCommunication(string address, string port, IReadOnlyDictionary<string, IDeviceService> services)
            : this(address,port)
        {
            _availableServices = services.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            _availableServices.Values.OfType<ICommunicationRequiredService>().ToList().ForEach(
                com => com.Communication = this
                );
        }

        public override async Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
        {
            var ipConnection = await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address.Split(':').FirstOrDefault() ?? throw new System.InvalidOperationException()), int.Parse(Address.Split(':').Last()));
            try
            {
                var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                master.Transport.ReadTimeout = 1500;
                master.Transport.WriteTimeout = 1500;
                // Checks that the device answers before writing; if the check throws, the finally
                // block still returns the connection.
                await CheckIsOnline(master);
                return await WriteModbusParameters(master, SlaveAddress, parameters);
            }
            finally
            {
                CommunicationPool.ReleaseConnection(ipConnection);
            }
        }
        
        public override async Task<Dictionary<Parameter,object>> ReadParametersValues(IEnumerable<Parameter> parameters)
        {
            var ipConnection = await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address.Split(':').FirstOrDefault() ?? throw new System.InvalidOperationException()), int.Parse(Address.Split(':').Last()));
            try
            {
                var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                master.Transport.ReadTimeout = 1500;
                master.Transport.WriteTimeout = 1500;
                await CheckIsOnline(master);
                return await ReadModbusParametersValues(master, SlaveAddress, parameters);
            }
            finally
            {
                CommunicationPool.ReleaseConnection(ipConnection);
            }
        }
        
        
        /// <summary>
        /// Unlike reads and writes, this skips the online check and gives the connection a null
        /// addition object.
        /// </summary>
        public override async Task<Device> RereadDevice(string password, System.Threading.CancellationToken cancellationToken)
        {
            var ipConnection = await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address.Split(':').FirstOrDefault() ?? throw new System.InvalidOperationException()), int.Parse(Address.Split(':').Last()));
            try
            {
                var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                master.Transport.ReadTimeout = 1500;
                master.Transport.WriteTimeout = 1500;
                var deviceConnection = new DeviceModbusConnection(master, SlaveAddress, null);
                return await deviceConnection.ReadConfigurationAsync(this, password, cancellationToken);
            }
            finally
            {
                CommunicationPool.ReleaseConnection(ipConnection);
            }
        }

        /// <summary>
        /// Borrows a connection without returning it. The caller must call ReleaseModbusMaster when
        /// done, and before calling this again, because only the latest connection is kept.
        /// </summary>
        public override async Task<ModbusMaster> GetModbusMaster()
        {
            var connection = await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address.Split(':').FirstOrDefault() ?? throw new System.InvalidOperationException()), int.Parse(Address.Split(':').Last()));
            _ipConnection = connection;
            var master = ModbusIpMaster.CreateIp(_ipConnection.Transport);
            master.Transport.ReadTimeout = 1500;
            master.Transport.WriteTimeout = 1500;
            return master;
        }

        public override void ReleaseModbusMaster()
        {
            CommunicationPool.ReleaseConnection(_ipConnection);
            _ipConnection = null;
        }

        /// <summary>
        /// Builds a new instance for the same host and port through the two-argument constructor,
        /// which assigns no services.
        /// </summary>
        protected override MxDeviceCommunication CopyBaseCommunication()
        {
            var address = Address.Split(':').FirstOrDefault();
            var port = Address.Split(':').Last();
            return new MxTcpDeviceCommunication(address, port);
        }
    }
}
