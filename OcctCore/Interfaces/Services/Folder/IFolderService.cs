namespace OcctCore.Interfaces.Services.Folder;

public interface IFolderService
{
    /// <summary>
    ///     The running program's file.
    /// </summary>
    string LauncherExePath { get; }

    /// <summary>
    ///     The folder of the running program.
    /// </summary>
    string LauncherPath { get; }

    string TempPath { get; }
}
