namespace ConfigurationMaster.App.Services.LocalizationService;

/// <summary>
/// Сервис локализации
/// </summary>
public interface ILocalizationService
{
    /// <summary>
    /// Задать культуру
    /// </summary>
    /// <param name="name"></param>
    void SetCulture(string name);

    /// <summary>
    /// Задать культуру по умолчанию
    /// </summary>
    void SetDefaultCulture();
}
