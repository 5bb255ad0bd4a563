namespace ConfigurationMaster.App.Models.Enum;

/// <summary>
/// Buttons of the main content area. Values follow declaration order, so append new members at the
/// end.
/// </summary>
public enum MainContentButtonType
{
    /// <summary>Запись</summary>
    Writing,

    /// <summary>Графика</summary>
    Graph,

    /// <summary>Отмена</summary>
    Cancel,

    /// <summary>Далее</summary>
    Next,

    /// <summary>Назат</summary>
    Previous,

    /// <summary>Завершить</summary>
    Finish,

    /// <summary>Скопировать</summary>
    Copy,

    /// <summary>По умолчанию</summary>
    Default,

    /// <summary>Экспорт</summary>
    Export,
}
