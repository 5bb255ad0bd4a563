/*
 * Exports the Mx protocol over TCP as an ICommunication. The find and port view models hold the IP
 * address and port entered in their views, and CanSearchDevice is true only when neither reports
 * an error. Either GetDevice overload stores the addition object and reads the device
 * configuration as slave 1 over a pooled connection. The read is given a new
 * MxTcpDeviceCommunication for the same address.
 */
using Adjustment.CommonCommunication.ViewModels;
using Adjustment.MxCommunicationTCP.Communications;
using Adjustment.MxCommunicationTCP.Views;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.Config.Logging;
using CommonMxCommunication;
using DevExpress.Mvvm.POCO;
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Adjustment.CommunicationManager;
using Modbus.Device;
using IPAddress = System.Net.IPAddress;

namespace Adjustment.MxCommunicationTCP
{
    [System.ComponentModel.Composition.Export(typeof(ICommunication))]
    public class MainCommunication : ICommunication
    {
        /// <summary>
        /// Set by each GetDevice call just before the read that hands it to DeviceModbusConnection.
        /// </summary>
        protected object Addition;

        private readonly TcpFindViewModel _findDeviceViewModel;
        private readonly PortViewModel _portViewModel;

        /// <summary>
        /// A null, empty or whitespace Error on both view models counts as no problem.
        /// </summary>
        public bool CanSearchDevice => 
            string.IsNullOrWhiteSpace(_findDeviceViewModel.Error) && 
            string.IsNullOrWhiteSpace(_portViewModel.Error);


        public MainCommunication()
        {
            _findDeviceViewModel = ViewModelSource.Create<TcpFindViewModel>();
            _portViewModel = PortViewModel.Create();
        }

        public System.Collections.Generic.IEnumerable<CommunicationChannel> Channels => 
            NetworkPortChannel.GetNetworkPortChannels();

        public string Title => CalibrationUtilityTool.Brand.Properties.Resources.MxProtocolName;

        public string ProtocolName => CalibrationUtilityTool.Localization.Properties.Resources.MxProtocol;

        /// <summary>
        /// The channel is not used; the address and port come from the view models behind the find
        /// and port views.
        /// </summary>
        public async Task<Device> GetDevice(CommunicationChannel channel, string password, object addition)
        {
            Addition = addition;
            return await ReadConfigurationFromDevice(_findDeviceViewModel.IpAddress, _portViewModel.IpPort, 1, password, CancellationToken.None);
        }

        /// <summary>
        /// The second argument casts directly, so settings of any other type throw
        /// InvalidCastException and no read starts.
        /// </summary>
        public async Task<Device> GetDevice(IDeviceCommunicationSettings settings, string password, object addition)
        {
            Addition = addition;
            return await ReadConfigurationFromDevice((settings as TcpPortDeviceCommunicationSettings)?.IpAddress, ((TcpPortDeviceCommunicationSettings)settings).IpPort, 1, password, CancellationToken.None);
        }

        /// <summary>
        /// Each access builds a new view bound to the same view model, so entered values outlive
        /// the view.
        /// </summary>
        public ContentControl FindDeviceContentControl => new FindView { DataContext = _findDeviceViewModel };
        public ContentControl PortContentControl => new IpPortView { DataContext = _portViewModel };
        public ContentControl CommonProtocolView => null;

        private async Task<Device> ReadConfigurationFromDevice(IPAddress ip, int ipPort, byte slaveAddress, string password, CancellationToken cancellationToken)
        {
            var logType = typeof(MainCommunication);
            try
            {
                // The connection is taken inside the outer try, so pool failures are also logged
                // below.
                var connection = await CommunicationPool.GetTcpConnection(ip, ipPort);
                try
                {
                    var master = ModbusIpMaster.CreateIp(connection.Transport);
                    master.Transport.ReadTimeout = 1500;
                    master.Transport.WriteTimeout = 1500;
                    var comm = new MxTcpDeviceCommunication(ip.ToString(), ipPort.ToString());
                    var modbusDeviceConnection = new DeviceModbusConnection(master, slaveAddress, Addition);
                    return await modbusDeviceConnection.ReadConfigurationAsync(comm, password, cancellationToken);
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(connection);
                }
            }
            catch (CryptographicException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Logs the exception with empty message texts, then rethrows it unchanged to the
                // caller.
                JalmenexLogging.LogErrorException(logType, nameof(ReadConfigurationFromDevice), "", ex, "");
                throw;
            }
        }
    }
}
