namespace Jalmenex.ConfigurationMaster.Messages.ValueMessage
{
    /// <summary>
    /// Модель входящего сообщения значения параметра типа Float
    /// </summary>
    internal class FloatValueMessageDto : ValueMessageBaseDto
    {
        /// <summary>
        /// Выбранное значение типа Float
        /// </summary>
        public float TypedValue { get; set; }

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="value">Выбранное значение типа Float</param>
        public FloatValueMessageDto(float value)
        {
            // Parameterless constructor leaves TypedValue at 0.
            TypedValue = value;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public FloatValueMessageDto()
        {
            
        }
    }
}
