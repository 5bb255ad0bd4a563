using System;
using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;

namespace Jalmenex.ConfigurationMaster.Messages.ConfigureDevice
{
    /// <summary>
    /// Модель входящего сообщения параметра
    /// </summary>
    internal class ParameterMessageDto : ParameterMessageBaseDto
    {
        /// <summary>
        /// Уникальный идентификатор
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// Полное имя параметра
        /// </summary>
        public string FullName { get; }

        /// <summary>
        /// Список атрибутов параметра
        /// </summary>
        public List<AttributeMessageDto> Attributes { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="id">Id параметра</param>
        /// <param name="uid">Uid параметра</param>
        /// <param name="name">Имя параметра</param>
        /// <param name="fullName">Полное имя параметра</param>
        /// <param name="elementType">Тип параметра</param>
        /// <param name="parameterValueMessage">Сообщение значения параметра</param>
        /// <param name="attributes">Список атрибутов параметра</param>
        public ParameterMessageDto(Guid id, string uid, string name, string fullName,
        ElementType elementType, ValueMessageBaseDto parameterValueMessage, List<AttributeMessageDto> attributes)
        {
            Id = id;
            Name = name;
            // FullName falls back to Name when blank, and otherwise is trimmed. Example: "  Temp A
            // " gives "Temp A"; "   " with name "T1" gives "T1". Name itself is never trimmed.
            FullName = !string.IsNullOrWhiteSpace(fullName) ? fullName.Trim() : name;
            ElementType = elementType;
            // This replaces the base default of an empty string value.
            ParameterValueMessage = parameterValueMessage;
            Uid = uid;
            Attributes = attributes;
        }

    }
}
