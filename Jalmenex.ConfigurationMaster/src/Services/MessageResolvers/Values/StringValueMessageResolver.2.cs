/*
 * Converts values to and from string value message DTOs for ElementType.String, accepting any
 * object through its ToString text.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using Jalmenex.ConfigurationMaster.Extensions.Json;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;

internal class StringValueMessageResolver : ValueMessageResolverBase, IValueMessageResolver
{
    public StringValueMessageResolver() : base(ElementType.String)
    {
    }
    
    public ValueMessageBaseDto GetMessage(string valueJsonString)
    {
        return valueJsonString.DeserializeValueMessage<StringValueMessageDto>() ?? new StringValueMessageDto(string.Empty);
    }
    
    public ValueMessageBaseDto GetMessage(object value)
    {
        // Any non-null object works: a boxed int 42 becomes "42". A null value throws on ToString.
        return new StringValueMessageDto(value.ToString());
    }
    
    public string GetMessageContent(object value)
    {
        string stringValue = value.ToString();
        
        // The string is cast to object so that the GetMessage(object) overload runs. The string
        // overload would instead try to deserialize it as JSON.
        return (GetMessage((object)stringValue) as StringValueMessageDto ?? new StringValueMessageDto(string.Empty)).SerializeValueMessage();
    }
    
    public string GetMessageContent(ValueMessageBaseDto valueMessageBaseDto)
    {
        // A DTO of another value type serializes as an empty string value.
        return (valueMessageBaseDto as StringValueMessageDto ?? new StringValueMessageDto(string.Empty)).SerializeValueMessage();
    }
}
