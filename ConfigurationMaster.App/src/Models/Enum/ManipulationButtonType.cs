namespace ConfigurationMaster.App.Models.Enum;

/// <summary>
/// Тип кнопки манипуляции
/// </summary>
public enum ManipulationButtonType
{
    /// <summary>
    /// Стереть состояние
    /// </summary>
    ResetAccidents,

    /// <summary>
    /// Переключиться на поднятие
    /// </summary>
    Up,

    /// <summary>
    /// Перейти на опускание
    /// </summary>
    Down,

    /// <summary>
    /// Остановиться
    /// </summary>
    Stop,
}
