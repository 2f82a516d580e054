/*
 * Shows the platform save dialog for one file type and returns the chosen local path.
 */
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform.Storage;

namespace OcctCoreGui.Helpers;

public static class FileDialogHelper
{
    /// <summary>
    ///     Asks for a file to save to; the path chosen, or null.
    /// </summary>
    public static async Task<string> SaveFileDialogAsync(Visual visual, string filterName, string extension,
        string suggestedFileName, string startDirectory)
    {
        // Returns null when the visual has no top-level window or that window has no storage
        // provider.
        var storageProvider = TopLevel.GetTopLevel(visual)?.StorageProvider;
        if (storageProvider is null) return null;

        var file = await storageProvider.SaveFilePickerAsync(new FilePickerSaveOptions
        {
            SuggestedFileName = suggestedFileName,
            DefaultExtension = extension,
            FileTypeChoices = [new FilePickerFileType(filterName) { Patterns = [$"*.{extension}"] }],
            SuggestedStartLocation = string.IsNullOrEmpty(startDirectory)
                ? null
                : await storageProvider.TryGetFolderFromPathAsync(startDirectory)
        });
        // The result is null on cancel, and also when the chosen item has no local file system
        // path.
        return file?.TryGetLocalPath();
    }
}
