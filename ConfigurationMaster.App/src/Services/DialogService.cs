/*
 * Shows a save-file picker through the storage provider of the currently active window. It returns
 * the chosen file's local path, or null when the user cancels or the chosen item has no local
 * path.
 */
using Avalonia.Platform.Storage;
using Avalonia.Controls;
using System.Threading.Tasks;

namespace ConfigurationMaster.App.Services;

public class DialogService : IDialogService
{
    private IWindowProvider _windowProvider;

    public DialogService(IWindowProvider windowProvider)
    {
        _windowProvider = windowProvider;
    }

    public async Task<string?> ShowSaveFileDialogAsync(string title, string fileName)
    {
        // GetActiveWindow throws InvalidOperationException when no window is available, and that
        // exception propagates out of this method.
        var storageProvider = _windowProvider.GetActiveWindow().StorageProvider;
        var options = new FilePickerSaveOptions
        {
            Title = title,
            DefaultExtension = "csv",
            SuggestedFileName = fileName,
        };
        // The one dialog offers both a CSV table type and a PNG image type, and csv is the default
        // extension when the user types none.
        options.FileTypeChoices = new[]
        {
            new FilePickerFileType("Таблица")
            {
                Patterns = new[] { "*.csv" }
            },
            new FilePickerFileType("Изображение")
            {
                Patterns = new[] { "*.png" }
            }
        };

        var file = await storageProvider.SaveFilePickerAsync(options);
        return file?.TryGetLocalPath();
    }
}
