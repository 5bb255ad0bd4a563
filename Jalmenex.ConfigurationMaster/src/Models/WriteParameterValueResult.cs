using System;

namespace Jalmenex.ConfigurationMaster.Models
{
    /// <summary>
    /// Модель результата записи значений параметра
    /// </summary>
    internal class WriteParameterValueResult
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
        /// Success result: IsError stays false and ErrorText stays empty.
        /// </summary>
        public WriteParameterValueResult(Guid parameterId, string parameterName, string description)
        {
            ParameterId = parameterId;
            ParameterName = parameterName;
            Description = description;
        }

        /// <summary>
        /// Error result: IsError is set to true whatever errorText holds, even when it is empty or
        /// null.
        /// </summary>
        public WriteParameterValueResult(Guid parameterId, string parameterName, string description, string errorText)
        {
            ParameterId = parameterId;
            ParameterName = parameterName;
            Description = description;
            ErrorText = errorText;
            IsError = true;
        }
    }
}
