/*
 * Ties AttributeTypeDto.MinValue to a one-entry set holding a Russian label meaning "minimum
 * value", and hands both to the base constructor.
 */
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice.AttributeType
{
    internal class MinValueAttributeTypeResolver : AttributeTypeResolverBase, IAttributeTypeResolver
    {
        internal MinValueAttributeTypeResolver() : base(AttributeTypeDto.MinValue, new HashSet<string> { "минимальное значение" }) { }
    }
}
