/*
 * Contract for mapping a configuration attribute to its AttributeTypeDto. IsAttributeSatisfied
 * tells whether this resolver recognizes the attribute before GetAttributeType is called.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using System;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice.AttributeType
{
    internal interface IAttributeTypeResolver
    {
        bool IsAttributeSatisfied(Attribute attribute);
        AttributeTypeDto GetAttributeType(Attribute attribute);
    }
}
