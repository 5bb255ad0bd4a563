using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;

namespace Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute
{
    /// <summary>
    /// Модель входящего сообщения атрибута параметра
    /// </summary>
    internal class AttributeMessageDto
    {
        /// <summary>
        /// Тип атрибута
        /// </summary>
        public AttributeTypeDto AttributeType { get; }

        /// <summary>
        /// Тип параметра
        /// </summary>
        public ElementType ElementType { get; }

        /// <summary>
        /// Имя атрибута
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Сообщение значения атрибута
        /// </summary>
        public ValueMessageBaseDto AttributeValueMessage { get; }


        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="attributeType">Тип атрибута</param>
        /// <param name="elementType">Тип параметра</param>
        /// <param name="name">Имя атрибута</param>
        /// <param name="valueMessageBase">Сообщение значения атрибута</param>
        internal AttributeMessageDto(AttributeTypeDto attributeType, ElementType elementType,
            string name, ValueMessageBaseDto valueMessageBase)
        {
            // ElementType here is the parameter's type, as given; it is not checked against the
            // value message's subclass.
            AttributeType = attributeType;
            ElementType = elementType;
            Name = name;
            // The value message is stored as given and may be any ValueMessageBaseDto subclass.
            AttributeValueMessage = valueMessageBase;
        }
    }
}
