namespace Jalmenex.ConfigurationMaster.Models.EventArgs
{
    /// <summary>
    /// Модель события ошибки
    /// </summary>
    public class ConfigurationMasterErrorEventArgs : ConfigurationMasterEventArgsBase
    {
        /// <summary>
        /// Текст ошибки 
        /// </summary>
        public string ErrorText { get; }

        /// <summary>
        /// Описание ошибки 
        /// </summary>
        public string ErrorDescription { get; }

        /// <summary>
        /// ErrorText and ErrorDescription are kept as given; Date is taken from the base at
        /// creation time.
        /// </summary>
        public ConfigurationMasterErrorEventArgs(string errorText, string errorDescription)
        {
            ErrorText = errorText;
            ErrorDescription = errorDescription;
        }
    }
}
