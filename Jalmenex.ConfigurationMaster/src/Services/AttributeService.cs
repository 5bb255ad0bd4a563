/*
 * Converts a configuration parameter's attributes into message DTOs for the configuration master.
 * Each attribute gets a kind from the first type resolver that accepts it and a value from the
 * first value resolver registered for its element type. When no type resolver matches, the kind is
 * Unknown, and when no value resolver matches, the value is sent as plain text. Both resolver
 * lists are built once in the constructor and are only read afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using _Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice.AttributeType;
using Parameter = Configurer.CommonObjects.ConfigurationClasses.Parameter;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;

namespace Jalmenex.ConfigurationMaster.Services
{
    internal class AttributeService : IAttributeService
    {
        /// <summary>
        /// Checked in list order and the first resolver that accepts an attribute decides its kind,
        /// so an attribute two resolvers would accept is classified by the earlier one.
        /// </summary>
        private readonly List<IAttributeTypeResolver> _attributeTypeResolvers;

        /// <summary>
        /// Chosen by the attribute's element type rather than by the attribute itself, again with
        /// the first match in list order winning.
        /// </summary>
        private readonly List<IValueMessageResolver> _attributeValueResolvers;

        internal AttributeService()
        {
            _attributeTypeResolvers = GetAttributeTypeResolvers();
            _attributeValueResolvers = GetAttributeValueResolvers();
        }

        /// <summary>
        /// A null attribute list is treated as empty and yields an empty result. Otherwise there is
        /// one DTO per attribute, in source order.
        /// </summary>
        public List<AttributeMessageDto> GetParameterAttributes(Parameter parameter)
        {
            var attributes = new List<AttributeMessageDto>();
            var attrs = parameter.Attributes ?? new List<_Attribute>();
            foreach (_Attribute attr in attrs)
            {
                var attributeMessage = GetAttributeMessage(attr);
                attributes.Add(attributeMessage);
            }
            return attributes;
        }

        private AttributeMessageDto GetAttributeMessage(_Attribute attr)
        {
            var attrType = GetAttributeType(attr);
            var elementType = attr.AttributeType;
            // Name must be non-null because Trim is called on it directly. Only surrounding
            // whitespace is removed.
            var name = attr.Name.Trim();
            var value = GetAttributeValue(attr);

            return new AttributeMessageDto(attrType, elementType, name, value);
        }

        private AttributeTypeDto GetAttributeType( _Attribute attr)
        {
            // A missing match leaves the null-conditional chain null, and the coalesce turns that
            // into AttributeTypeDto.Unknown, so the kind is never null.
            return _attributeTypeResolvers.FirstOrDefault(r => r.IsAttributeSatisfied(attr))?.GetAttributeType(attr) ?? AttributeTypeDto.Unknown;
        }

        private ValueMessageBaseDto GetAttributeValue(_Attribute attr)
        {
            // The raw element type selects the resolver, which receives only the value. If none
            // claims the type, the value falls back to its string form.
            return _attributeValueResolvers.FirstOrDefault(r => r.IsForElementType(attr.AttributeType))?.GetMessage(attr.Value!) ?? GetDefaultValue(attr);
        }

        private static StringValueMessageDto GetDefaultValue(_Attribute attr)
        {
            // Value must be non-null here because ToString is called on it without a check.
            return new StringValueMessageDto(attr.Value!.ToString()!);
        }

        private static List<IValueMessageResolver> GetAttributeValueResolvers()
        {
            return new List<IValueMessageResolver>
            {
                new UlongValueMessageResolver(),
                new LongValueMessageResolver(),
                new EnumValueMessageResolver(),
                new FloatValueMessageResolver(),
                new DateTimeValueMessageResolver(),
                new StringValueMessageResolver()
            };
        }

        private static List<IAttributeTypeResolver> GetAttributeTypeResolvers() 
        {
            return new List<IAttributeTypeResolver>
            {
                new DefaultValueAttributeTypeResolver(),
                new MaxValueAttributeTypeResolver(),
                new MinValueAttributeTypeResolver(),
                new UomAttributeTypeResolver()
            };
        }
    }
}
