namespace ConfigurationMaster.App.Models.Enum;

/// <summary>
/// Тип контента
/// </summary>
public enum TabContentType
{
    /// <summary>
    /// По умоланию
    /// </summary>
    Default,

    /// <summary>
    /// Калибровка
    /// </summary>
    Сalibration,

    /// <summary>
    /// Манипуляции
    /// </summary>
    Manipulation,

    /// <summary>
    /// Итоговый
    /// </summary>
    Total,

    /// <summary>
    /// Соединение с платой Aura
    /// </summary>
    MellelixConnection,

    /// <summary>
    /// Соединения KXY1-M02
    /// </summary>
    KxyConnection,

    /// <summary>
    /// Проверка функций KXY1-M02
    /// </summary>
    KxyValidation,
}
