using System;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;

namespace Jalmenex.ConfigurationMaster.Messages
{
    /// <summary>
    /// Базовая модель входящего сообщения параметра
    /// </summary>
    internal class ParameterMessageBaseDto
    {
        /// <summary>
        /// Id параметра
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Тип параметра
        /// </summary>
        public ElementType ElementType { get; set; }

        /// <summary>
        /// Имя параметра
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Сообщение значения параметра
        /// </summary>
        public ValueMessageBaseDto ParameterValueMessage { get; set; } = new StringValueMessageDto(string.Empty);
    }
}
