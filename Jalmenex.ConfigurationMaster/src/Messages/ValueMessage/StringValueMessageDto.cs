namespace Jalmenex.ConfigurationMaster.Messages.ValueMessage
{
    /// <summary>
    /// Модель входящего сообщения значения параметра типа String
    /// </summary>
    internal class StringValueMessageDto : ValueMessageBaseDto
    {
        /// <summary>
        /// Выбранное значение типа String
        /// </summary>
        public string TypedValue { get; set; }

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="typedValue">Выбранное значение типа String</param>
        public StringValueMessageDto(string typedValue)
        {
            // The value may be null or empty; it is not trimmed.
            TypedValue = typedValue;
        }
    }
}
