/*
 * Holds the port text typed by the user, parsing it into IpPort and reporting one shared error
 * through IDataErrorInfo. It starts at 502 and, when a ControlClosingMessage arrives, refills an
 * empty field with that default.
 */
using System.ComponentModel;
using CommonMxCommunication.ExtensionMethods;
using DevExpress.Mvvm;
using FenleLix.Localization.Properties;
using Jalmenex.UI.Framework.Messages;
using Jalmenex.UI.Framework.ViewModels;

namespace MxCommunicationTcp.ViewModels
{
    public class PortViewModel : ViewModelBase, IDataErrorInfo
    {
        private string _ipPortString;
        private string _error;
        /// <summary>
        /// 502 is the standard Modbus TCP port.
        /// </summary>
        public const int DefaultValue = 502;

        public PortViewModel()
        {
            IpPort = DefaultValue;
            // Going through the setter also sets the error to empty rather than leaving it null.
            IpPortString = IpPort.ToString();
            Messenger.Default.Register<ControlClosingMessage>(this, OnClosing);
        }

        private void OnClosing(ControlClosingMessage message)
        {
            // Uses the setter, so clearing the field and closing gives "502", IpPort 502 and no
            // error.
            if (IpPortString == string.Empty)
                IpPortString = DefaultValue.ToString();
        }

        public string IpPortString
        {
            get => _ipPortString;
            set
            {
                if (value == _ipPortString)
                    return;

                _ipPortString = value.TrimLeadingZero();
                // On failure IpPort keeps its last valid value.
                if (int.TryParse(_ipPortString, out var ipPort))
                {
                    _error = string.Empty;
                    IpPort = ipPort;
                }
                else
                {
                    _error = Resources.IpPortError;
                }
                OnPropertyChanged(() => IpPortString);
            }
        }

        public int IpPort { get; private set; }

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
