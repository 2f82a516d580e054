/*
 * Resolves the folders the program uses: a per-user configuration folder following XDG, the
 * launcher's own location, and an OCCT folder in the system temp directory.
 */
using System.IO;
using OcctCore.Interfaces.Services.Folder;

namespace OcctCore.Services.Folder;

public class FolderService : IFolderService
{
    /// <summary>
    ///     The user's configuration folder for OCCT (XDG).
    /// </summary>
    public static string ConfigPath
    {
        get
        {
            var home = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            if (string.IsNullOrEmpty(home))
                home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
            return Path.Combine(home, "OCCT");
        }
    }

    public string LauncherExePath { get; } = Environment.ProcessPath;
    public string LauncherPath => Path.GetDirectoryName(LauncherExePath);
    /// <summary>
    /// TempPath creates its folder once, when the service is constructed, and keeps the full path.
    /// </summary>
    public string TempPath { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "OCCT")).FullName;
}
