namespace Jalmenex.ConfigurationMaster.Messages.ValueMessage
{
    /// <summary>
    /// Модель входящего сообщения значения параметра типа Ulong
    /// </summary>
    internal class UlongValueMessageDto : ValueMessageBaseDto
    {
        /// <summary>
        /// Выбранное значение типа Ulong
        /// </summary>
        public ulong TypedValue { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="typedValue">Выбранное значение типа Ulong</param>
        public UlongValueMessageDto(ulong typedValue)
        {
            // Holds unsigned 64-bit values, which a long cannot store above its maximum.
            TypedValue = typedValue;
        }
    }
}
