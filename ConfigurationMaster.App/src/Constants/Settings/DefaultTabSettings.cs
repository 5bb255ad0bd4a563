namespace ConfigurationMaster.App.Constants.Settings;
/// <summary>
/// Настройки вкладки "По умолчанию"
/// </summary>
internal static class DefaultTabSettings
{
    /// <summary>
    /// Следует ли получать состояние с устройства при запуске вкладки
    /// </summary>
    internal const bool ReceiveTestDevice = false;

    /// <summary>
    /// Следует ли заполнить узлы устройства при запуске вкладки
    /// </summary>
    internal const bool FillTestNodes = false;
}
