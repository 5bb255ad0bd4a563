/*
 * Writes exported parameters to disk, either as semicolon-separated UTF-8 text or as a PNG of a
 * rendered bitmap. Both methods report failure by returning false rather than throwing.
 */
using Avalonia.Media.Imaging;
using ConfigurationMaster.App.Models;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace ConfigurationMaster.App.Services;

public class ParametersExportService : IParametersExportService
{
    public async Task<bool> ExportToCsv(string fileName, List<ParameterExportModel> data)
    {
        if (string.IsNullOrWhiteSpace(fileName))
        {
            return false;
        }

        if (data.Count == 0)
        {
            return false;
        }

        var csv = new StringBuilder();

        // A row with a non-empty Title becomes a single-field heading line; any other row becomes
        // name;value. For example, an empty Title with name Speed and value 10 gives Speed;10.
        foreach (var item in data)
        {
            if (!string.IsNullOrEmpty(item.Title))
            {
                csv.AppendLine(EscapeCsv(item.Title));
                continue;
            }
            var line = $"{EscapeCsv(item.ParameterName)};{EscapeCsv(item.ParameterValue)}";
            csv.AppendLine(line);
        }

        try
        {
            // Any write error, such as a bad path or a locked file, is swallowed and turned into a
            // false result.
            await File.WriteAllTextAsync(fileName, csv.ToString(), Encoding.UTF8);
        }
        catch
        {
            return false;
        }

        return true;
    }

    public async Task<bool> ExportToPng(string fileName, RenderTargetBitmap bitmap)
    {
        try
        {
            await using var fileStream = File.Open(fileName, FileMode.Create);
            if (bitmap == null)
            {
                return false;
            }
            else
            {
                bitmap.Save(fileStream);
            }
        }
        catch
        {
            return false;
        }
        finally
        {
            // The bitmap is disposed whether saving succeeded or failed, so callers must not use
            // it after this call.
            bitmap?.Dispose();
        }

        return true;
    }

    private static string EscapeCsv(string value)
    {
        // A value containing a quote, comma, semicolon or newline is wrapped in quotes with each
        // inner quote doubled; for example, a"b becomes "a""b".
        if (value.Contains('"') || value.Contains(',') || value.Contains(';') || value.Contains('\n'))
        {
            value = $"\"{value.Replace("\"", "\"\"")}\"";
        }
        return value;
    }
}
