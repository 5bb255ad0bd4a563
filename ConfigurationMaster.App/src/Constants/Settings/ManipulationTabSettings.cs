namespace ConfigurationMaster.App.Constants.Settings;

/// <summary>
/// Настройки вкладки "Манипуляция"
/// </summary>
internal static class ManipulationTabSettings
{
    /// <summary>
    /// Следует ли получать тестовые данные манипуляции с устройства если вкладка активна
    /// </summary>
    internal const bool ReceiveTestManipulationData = false;
}
