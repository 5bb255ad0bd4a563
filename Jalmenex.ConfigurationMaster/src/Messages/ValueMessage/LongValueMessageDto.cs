namespace Jalmenex.ConfigurationMaster.Messages.ValueMessage
{
    /// <summary>
    /// Модель входящего сообщения значения параметра типа Long
    /// </summary>
    public class LongValueMessageDto : ValueMessageBaseDto
    {
        /// <summary>
        /// Выбранное значение типа Long
        /// </summary>
        public long TypedValue { get; set; }

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="value">Выбранное значение типа Long</param>
        public LongValueMessageDto(long value)
        {
            // Holds the full signed 64-bit range.
            TypedValue = value;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public LongValueMessageDto()
        {
            // Explicit zero, same as the default for long.
            TypedValue = 0;
        }
    }
}
