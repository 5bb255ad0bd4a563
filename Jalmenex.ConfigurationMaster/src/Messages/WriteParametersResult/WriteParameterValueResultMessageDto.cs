using System;

namespace Jalmenex.ConfigurationMaster.Messages.WriteParametersResult
{
    /// <summary>
    /// Модель входящего сообщения результата записи значений параметра
    /// </summary>
    internal class WriteParameterValueResultMessageDto
    {
        /// <summary>
        /// Id параметра
        /// </summary>
        public Guid ParameterId { get; }

        /// <summary>
        /// Имя параметра
        /// </summary>
        public string ParameterName { get; }

        /// <summary>
        /// Произошла ошибка?
        /// </summary>
        public bool IsError { get; }

        /// <summary>
        /// Результат
        /// </summary>
        public string ErrorText { get; } = string.Empty;

        /// <summary>
        /// Описание результата
        /// </summary>
        public string Description { get; } = string.Empty;

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="parameterId">Id параметра</param>
        /// <param name="parameterName">Имя параметра</param>
        /// <param name="description">Описание результата</param>
        /// <param name="errorText">Результат</param>
        public WriteParameterValueResultMessageDto(Guid parameterId, string parameterName, string description, string errorText)
        {
            ParameterId    = parameterId;
            ParameterName  = parameterName;
            Description    = description;
            ErrorText      = errorText;
            // IsError is derived from the text: null, empty or whitespace-only ErrorText means
            // success. Example: "" gives false, " " gives false, "timeout" gives true.
            IsError        = !string.IsNullOrWhiteSpace(ErrorText);
        }
    }
}
