using OcctCore.Models.VersionUpdate;

namespace OcctCore.Helpers;

public static class VersionHelper
{
    /// <summary>
    ///     The running edition, set by the bootstrapper.
    /// </summary>
    public static OcctEdition Edition { get; set; }

    /// <summary>
    ///     The version of the program, "major.minor.patch".
    /// </summary>
    public static string Version
    {
        get
        {
            var version = typeof(VersionHelper).Assembly.GetName().Version!;
            return $"{version.Major}.{version.Minor}.{version.Build}";
        }
    }
}
