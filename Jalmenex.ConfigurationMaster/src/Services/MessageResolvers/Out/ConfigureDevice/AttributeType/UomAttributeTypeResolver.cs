/*
 * Ties AttributeTypeDto.Uom to a one-entry set holding a Russian label meaning "unit of
 * measurement", and hands both to the base constructor.
 */
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice.AttributeType
{
    internal class UomAttributeTypeResolver : AttributeTypeResolverBase, IAttributeTypeResolver
    {
        internal UomAttributeTypeResolver() : base(AttributeTypeDto.Uom, new HashSet<string> { "единица измерения" }) { }
    }
}
