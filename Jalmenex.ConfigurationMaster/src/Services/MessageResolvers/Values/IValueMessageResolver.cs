/*
 * Contract for value codecs that each claim one ElementType and convert value messages to and from
 * JSON text or raw objects. The parameter extensions pick the first resolver whose
 * IsForElementType matches.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Models;
using System.Text.Json;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal interface IValueMessageResolver
    {
        bool IsForElementType(ElementType elementTypeDto);
        ValueMessageBaseDto GetMessage(string valueJsonString);
        string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto);
        string GetMessageContent(object value);
        ValueMessageBaseDto GetMessage(object value);
    }
}
