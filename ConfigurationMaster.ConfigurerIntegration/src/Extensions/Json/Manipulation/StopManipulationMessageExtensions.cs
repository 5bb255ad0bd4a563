/*
 * Turns a stop-manipulation DTO into JSON text using only the base message serialization; no
 * fields of its own are added.
 */
using ConfigurationMaster.Messages.Manipulation;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions.Json.Manipulation;

internal static class StopManipulationMessageExtensions
{
    internal static string SerealizeStopManipulationMessage(
        this StopManipulationMessageDto stopCalibrationMessageDto)
    {
        return stopCalibrationMessageDto.SerializeBaseMessageDto().ToString();
    }
}
