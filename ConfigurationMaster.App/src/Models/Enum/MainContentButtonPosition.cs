namespace ConfigurationMaster.App.Models.Enum;

/// <summary>
/// Позиция кнопок основного контента
/// </summary>
public enum MainContentButtonPosition
{
    /// <summary>
    /// В левой части
    /// </summary>
    Left,

    /// <summary>
    /// В правой части
    /// </summary>
    Right,
}
