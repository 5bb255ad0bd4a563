using Jalmenex.ConfigurationMaster.Messages;

namespace Jalmenex.ConfigurationMaster.Models.EventArgs
{
    /// <summary>
    /// Модель события в ответ
    /// </summary>
    internal class ConfigurationMasterMessageReceivedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Базовая модель входящих сообщений
        /// </summary>
        internal MessageBaseDto ConfigurationMasterInMessageBase { get;}

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="configurationMasterInMessageBase">Базовая модель входящих сообщений</param>
        internal ConfigurationMasterMessageReceivedEventArgs(MessageBaseDto configurationMasterInMessageBase)
        {
            // Carries the already parsed incoming message; handlers pick the concrete type from
            // its MessageType.
            ConfigurationMasterInMessageBase = configurationMasterInMessageBase;
        }
    }
}
