/*
 * Holds the serial-port connection timeout in milliseconds while the user edits it. Every
 * assignment to Value checks the inclusive range 1500 to 10000, sets IsValid and the error text
 * that both IDataErrorInfo members return, and raises PropertyChanged. The constructor loads the
 * saved user setting, and SaveChanges writes Value back as a string.
 */
using Configurer.CommonObjects.Interfaces;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CommunicationManager
{
    public class ComConnectionTimeout : ITimeout, INotifyPropertyChanged, IDataErrorInfo
    {
        private const int Min = 1500;
        private const int Max = 10000;

        public int Value
        {
            get { return _value; }
            set
            {
                // The value is stored before the check, so an out-of-range number is kept and
                // shown together with its error message.
                _value = value;

                if (ValidateAddressRange(value))
                {
                    IsValid = true;
                    _error = string.Empty;
                }
                else
                {
                    IsValid = false;
                    _error = string.Format(FenleLix.Localization.Properties.Resources.CommonSettingsConnectionTimeoutTip, Min, Max);
                }

                OnPropertyChanged();
            }
        }

        public bool IsValid { get; set; }

        public ComConnectionTimeout()
        {
            // An empty setting falls back to Min, 1500, while a non-numeric setting makes
            // int.Parse throw.
            Value = !string.IsNullOrEmpty(Properties.Settings.Default.ComConnectionTimeout)
                ? int.Parse(Properties.Settings.Default.ComConnectionTimeout)
                : Min;
        }

        private static bool ValidateAddressRange(int value)
        {
            if (value < Min) return false;
            if (value > Max) return false;

            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void SaveChanges()
        {
            Properties.Settings.Default.ComConnectionTimeout = Value.ToString();
            Properties.Settings.Default.Save();
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The same message is returned for any column name.
        /// </summary>
        public string this[string columnName] => _error;

        public string Error => _error;

        private string _error;
        private int _value;
    }
}
