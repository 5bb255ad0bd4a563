/*
 * Contract for turning a configuration parameter's attributes into the attribute DTOs that travel
 * inside parameter messages.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    internal interface IAttributeService
    {
        List<AttributeMessageDto> GetParameterAttributes(Parameter parameter);
    }
}
