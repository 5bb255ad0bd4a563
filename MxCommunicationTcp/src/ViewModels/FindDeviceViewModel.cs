/*
 * Backs the find-device input: it keeps the IP address text the user types, parses it into
 * IpAddress, saves each valid entry to Settings.Default.FindIp and reports one error string
 * through IDataErrorInfo. On construction it restores the saved address or else proposes one
 * derived from this machine's IPv4 address. Pressing Enter sends ControlSetFocusMessage.
 */
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Windows.Input;
using CommonMxCommunication.ExtensionMethods;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using Jalmenex.Common.Tools.Extensions;
using FenleLix.Localization.Properties;
using Jalmenex.UI.Framework.Messages;
using Jalmenex.UI.Framework.ViewModels;
using MxCommunicationTcp.Properties;

namespace MxCommunicationTcp.ViewModels
{
    public class FindDeviceViewModel : ViewModelBase, IDataErrorInfo
    {
        private string _ipAddressString;
        private string _error;

        public FindDeviceViewModel()
        {
            PreviewKeyDownCommand = new DelegateCommand<KeyEventArgs>(PreviewKeyDown);

            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            // The restored value goes into the backing field, bypassing the setter, so it is
            // neither saved again nor announced with PropertyChanged.
            if (IPAddress.TryParse(Settings.Default.FindIp.TrimLeadingZero(), out var ipAddress))
            {
                _ipAddressString = ipAddress.ToString();
                IpAddress = ipAddress;
            }
            else
            {
                // Each IPv4 address passes through the setter, so the last one in AddressList wins
                // and is saved; with none, IpAddressString and IpAddress stay null.
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        byte[] lastOctetByte = ip.GetAddressBytes();
                        IPAddress newIp = ip.ChangeLastOctet(++lastOctetByte[lastOctetByte.Length - 1]);
                        IpAddressString = newIp.ToString();
                    }
                }
            }
        }

        public string IpAddressString
        {
            get => _ipAddressString;
            set
            {
                // Compares the raw input with the stored trimmed text.
                if (value == _ipAddressString)
                    return;

                _ipAddressString = value.TrimLeadingZero();
                // On failure IpAddress keeps its last valid value and only the error changes;
                // PropertyChanged fires either way so the binding re-reads the error.
                if (IPAddress.TryParse(_ipAddressString, out var ipAddress))
                {
                    _error = string.Empty;
                    IpAddress = ipAddress;

                    Settings.Default.FindIp = _ipAddressString;
                    Settings.Default.Save();
                }
                else
                {
                    _error = Resources.IpValueError;
                }
                OnPropertyChanged(() => IpAddressString);
            }
        }

        public void PreviewKeyDown(KeyEventArgs args)
        {
            if (args.Key == Key.Enter)
            {
                args.Handled = true;
                Messenger.Default.Send(new ControlSetFocusMessage());
            }
        }

        public ICommand PreviewKeyDownCommand { get; }

        public IPAddress IpAddress { get; private set; }

        /// <summary>
        /// Every column gets the same message.
        /// </summary>
        public string this[string columnName]
        {
            get { return _error; }
        }

        public string Error
        {
            get { return _error; }
        }
    }
}
