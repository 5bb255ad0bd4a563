/*
 * Generic wrappers that convert value messages to and from JSON text with System.Text.Json default
 * options. The static type T decides which properties are read or written.
 */
using Jalmenex.ConfigurationMaster.Messages.ValueMessage;
using System.Text.Json;

namespace Jalmenex.ConfigurationMaster.Extensions.Json
{
    internal static class ValueMessageExtensions
    {
        internal static T DeserializeValueMessage<T>(this string json) where T : ValueMessageBaseDto
        {
            return JsonSerializer.Deserialize<T>(json) ;
        }
        internal static string SerializeValueMessage<T>(this T valueMessageBaseDto) where T : ValueMessageBaseDto
        {
            return JsonSerializer.Serialize(valueMessageBaseDto);
        }
    }
}
