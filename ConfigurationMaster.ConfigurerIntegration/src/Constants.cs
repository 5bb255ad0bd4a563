/*
 * Compile-time flags, both false, for test device status and its button.
 */
namespace ConfigurationMaster.ConfigurerIntegration;

public static class Constants
{
    public const bool ReceiveTestDeviceStatus = false;
    public const bool TestDeviceStatusButtonEnabled = false;
}
