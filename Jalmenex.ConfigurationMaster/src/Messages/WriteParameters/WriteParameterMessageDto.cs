namespace Jalmenex.ConfigurationMaster.Messages.WriteParameters
{
    /// <summary>
    /// Модель входящего сообщения записи параметра
    /// </summary>
    internal class WriteParameterMessageDto : ParameterMessageBaseDto
    {

        /// <summary>
        /// Конструктор
        /// </summary>
        public WriteParameterMessageDto()
        {

        }
    }
}
