/*
 * Contract for writers that apply a received value message to a configuration parameter. Each
 * writer claims parameters through IsForParameter and reports the outcome as a write result.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Models;
using System.Text.Json;

namespace Jalmenex.ConfigurationMaster.Services.ValueWriters
{
    internal interface IValueWriter
    {
        WriteParameterValueResult WriteValue(ValueMessageBaseDto valueMessageBase, Parameter parameter);
        bool IsForParameter(Parameter parameter);
    }
}
