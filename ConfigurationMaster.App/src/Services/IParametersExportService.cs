using Avalonia.Media.Imaging;

using ConfigurationMaster.App.Models;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ConfigurationMaster.App.Services;

/// <summary>
/// Интерфейс сервиса экспорта параметров
/// </summary>
public interface IParametersExportService
{
    /// <summary>
    /// Экспортировать в csv файл
    /// </summary>
    /// <param name="fileName">Имя файла</param>
    /// <param name="data">Данные</param>
    /// <returns></returns>
    Task<Boolean> ExportToCsv(String fileName, List<ParameterExportModel> data);

    /// <summary>
    /// Экспортировать в png файл
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="bitmap"></param>
    /// <returns></returns>
    Task<Boolean> ExportToPng(String fileName, RenderTargetBitmap bitmap);
}
