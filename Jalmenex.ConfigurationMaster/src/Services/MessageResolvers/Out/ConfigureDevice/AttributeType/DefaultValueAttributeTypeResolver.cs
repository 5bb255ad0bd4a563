/*
 * Ties AttributeTypeDto.DefaultValue to a one-entry set holding a Russian label meaning "default
 * value", and hands both to the base constructor.
 */
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice.AttributeType
{
    internal class DefaultValueAttributeTypeResolver : AttributeTypeResolverBase, IAttributeTypeResolver
    {
        internal DefaultValueAttributeTypeResolver() : base(AttributeTypeDto.DefaultValue, new HashSet<string> { "значение по умолчанию" }) { }
    }
}
