/*
 * Turns a start-manipulation DTO into JSON text using only the base message serialization; no
 * fields of its own are added.
 */
using ConfigurationMaster.Messages.Manipulation;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Manipulation;

public static class StartManipulationMessageExtensions
{
    internal static string SerealizeStartManipulationMessage(
        this StartManipulationMessageDto startManipulationMessageDto)
    {
        return startManipulationMessageDto.SerializeBaseMessageDto().ToString();
    }
}
