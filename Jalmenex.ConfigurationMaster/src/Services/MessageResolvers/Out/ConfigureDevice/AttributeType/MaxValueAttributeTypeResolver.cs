/*
 * Ties AttributeTypeDto.MaxValue to a one-entry set holding a Russian label meaning "maximum
 * value", and hands both to the base constructor.
 */
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice.AttributeType
{
    internal class MaxValueAttributeTypeResolver : AttributeTypeResolverBase, IAttributeTypeResolver
    {
        internal MaxValueAttributeTypeResolver() : base(AttributeTypeDto.MaxValue, new HashSet<string> { "максимальное значение" }) { }
    }
}
