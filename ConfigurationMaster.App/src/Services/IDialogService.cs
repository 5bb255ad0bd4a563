using System;
using System.Threading.Tasks;

namespace ConfigurationMaster.App.Services;

/// <summary>
/// Интерфейс сервиса для показа диалогов
/// </summary>
public interface IDialogService
{
    /// <summary>
    /// Показать диалог сохранения файла
    /// </summary>
    /// <param name="titlee">Название</param>
    /// <param name="fileName">Исходное имя файла</param>
    /// <returns></returns>
    Task<String?> ShowSaveFileDialogAsync(String titlee, String fileName);
}
