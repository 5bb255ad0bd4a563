using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Messages.ValueMessage
{
    /// <summary>
    /// Модель входящего сообщения значения параметра типа Enum
    /// </summary>
    internal class EnumValueMessageDto : ValueMessageBaseDto
    {
        /// <summary>
        /// Список возможных выбираемых значений параметра типа Enum
        /// </summary>
        public Dictionary<int,string> PossibleValues { get; set; }

        /// <summary>
        /// Выбранное значение типа Enum
        /// </summary>
        public int TypedValue { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="possibleValues">Список возможных выбираемых значений параметра типа Enum</param>
        /// <param name="typedValue">Выбранное значение типа Enum</param>
        public EnumValueMessageDto(Dictionary<int, string> possibleValues, int typedValue)
        {
            // TypedValue is not checked against the keys of PossibleValues, and PossibleValues may
            // be null.
            PossibleValues = possibleValues;
            TypedValue = typedValue;
        }
    }
}
