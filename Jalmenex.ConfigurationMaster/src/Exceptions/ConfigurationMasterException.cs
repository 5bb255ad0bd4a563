/*
 * Defines the exceptions for this component: one base type that carries only a message, and
 * derived types that build their message from the failing device, data or parameter.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Resources;
using System;

namespace Jalmenex.ConfigurationMaster.Exceptions
{
    internal class ConfigurationMasterExceptionBase : Exception
    {
        internal ConfigurationMasterExceptionBase(string message) : base(message)
        {
        }
    }

    internal class DeviceConfigDirectoryNotFoundException : ConfigurationMasterExceptionBase
    {
        /// <summary>
        /// The resource format string Errors.DeviceConfigDirectoryNotFoundException receives the
        /// device name as {0} and the configurations path as {1}.
        /// </summary>
        internal DeviceConfigDirectoryNotFoundException(string configurationsPath, Device device)
            : base(string.Format(Errors.DeviceConfigDirectoryNotFoundException,device.DeviceName,configurationsPath))
        {
        }
    }
    internal class DeviceConfigFileNotFoundException : ConfigurationMasterExceptionBase
    {
        /// <summary>
        /// Same argument order as above: device name first, then the searched directory.
        /// </summary>
        internal DeviceConfigFileNotFoundException(string deviceConfigDir, Device device)
            : base(string.Format(Errors.DeviceConfigFileNotFoundException, device.DeviceName, deviceConfigDir))
        {
        }
    }
    //messaging
    internal class MessageResolverNotFoundException : ConfigurationMasterExceptionBase
    {
        /// <summary>
        /// Embeds the whole model, serialized with Newtonsoft.Json, in the message, so large models
        /// give long messages.
        /// </summary>
        internal MessageResolverNotFoundException(MessageModelBase data) 
            : base("Resolver for " + Newtonsoft.Json.JsonConvert.SerializeObject(data) + " not found")
        {
        }
        internal MessageResolverNotFoundException(string resolvingData)
            : base("Resolver for " + resolvingData + " not found")
        {
        }
    }
    //parameter value
    internal class ValueWriterNotFoundException : ConfigurationMasterExceptionBase
    {
        /// <summary>
        /// Names the parameter and its ParameterType, so parameter must not be null.
        /// </summary>
        internal ValueWriterNotFoundException(Parameter parameter) :
            base("Value writer not found for "+parameter.Name + "(" + parameter.ParameterType.ToString()+")")
        {
        }
    }
}
