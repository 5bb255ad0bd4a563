namespace ConfigurationMaster.App.Constants.Settings;

/// <summary>
/// Настройки общие для всех вкладок
/// </summary>
internal static class CommonSettings
{
    /// <summary>
    /// Следует ли получать состояние с устройства
    /// </summary>
    internal const bool HandleDeviceStatus = true;
}
