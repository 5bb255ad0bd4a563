namespace ConfigurationMaster.App.Constants.Settings;

/// <summary>
/// Настройки вкладки "Калибровка"
/// </summary>
internal static class CalibrationTabSettings
{
    /// <summary>
    /// Следует ли получать тестовые результаты приема с устройства если вкладка активна
    /// </summary>
    internal const bool ReceiveTestAccidents = false;

    /// <summary>
    /// Следует ли писать в устройство при запуске вкладки
    /// </summary>
    internal const bool WriteToDevice = true;
}
