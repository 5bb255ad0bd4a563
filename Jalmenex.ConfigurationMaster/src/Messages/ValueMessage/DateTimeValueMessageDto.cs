using System;

namespace Jalmenex.ConfigurationMaster.Messages.ValueMessage
{
    /// <summary>
    /// Модель входящего сообщения значения параметра типа DateTime
    /// </summary>
    internal class DateTimeValueMessageDto : ValueMessageBaseDto
    {
        /// <summary>
        /// Выбранное значение типа DateTime
        /// </summary>
        public DateTime TypedValue { get; set; }

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="typedValue">Выбранное значение типа DateTime</param>
        public DateTimeValueMessageDto(DateTime typedValue)
        {
            // Value is kept as given, including its DateTime Kind.
            TypedValue = typedValue;
        }
    }
}
