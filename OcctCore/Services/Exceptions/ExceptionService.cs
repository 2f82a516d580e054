using System.IO;
using OcctCore.Services.Folder;

namespace OcctCore.Services.Exceptions;

public static class ExceptionService
{
    /// <summary>
    ///     Logs the exception to stderr and to the log file in the configuration folder.
    /// </summary>
    public static async Task HandleExceptionAsync(Exception exception)
    {
        var entry = $"{DateTime.Now:O} {exception}{Environment.NewLine}";
        await Console.Error.WriteAsync(entry);
        try
        {
            Directory.CreateDirectory(FolderService.ConfigPath);
            await File.AppendAllTextAsync(Path.Combine(FolderService.ConfigPath, "error.log"), entry);
        }
        catch (IOException)
        {
            // stderr has it
        }
    }
}
