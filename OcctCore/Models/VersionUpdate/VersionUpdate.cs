/*
 * Models editions, update-check choices and release versions for update checks. OcctVersion parses
 * and prints strings of the form major.minor.patch with an optional testing suffix, and it orders
 * versions so the newer one compares greater. The release classes only wrap a version as the
 * latest stable and testing entries.
 */
using System;

namespace OcctCore.Models.VersionUpdate;

public enum OcctEdition
{
    OCCT,
    Personal,
    Pro,
    Enterprise,
    CommandLine,
    Community,
    Diagnostic,
    Extreme,
    CI
}

public enum VersionUpdateCheckType
{
    Never,
    Stable,
    Testing
}

public enum OcctReleaseType
{
    Stable,
    Testing
}

/// <summary>
///     A version "major.minor.patch", with an optional "-testing" suffix for testing releases.
/// </summary>
public class OcctVersion : IComparable<OcctVersion>
{
    public int Major { get; set; }
    public int Minor { get; set; }
    public int Patch { get; set; }
    public OcctReleaseType Type { get; set; }

    public OcctVersion()
    {
    }

    public OcctVersion(string version)
    {
        const string testingSuffix = "-testing";
        // The suffix is matched ignoring case and stripped before splitting, so 2.1.0-TESTING
        // parses as 2.1.0 with Type Testing.
        if (version.EndsWith(testingSuffix, StringComparison.OrdinalIgnoreCase))
        {
            Type = OcctReleaseType.Testing;
            version = version[..^testingSuffix.Length];
        }

        // Missing minor or patch parts default to zero, so 12 becomes 12.0.0; a non-numeric part
        // makes int.Parse throw, and parts past the third are ignored.
        var parts = version.Split('.');
        Major = int.Parse(parts[0]);
        Minor = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        Patch = parts.Length > 2 ? int.Parse(parts[2]) : 0;
    }

    public int CompareTo(OcctVersion other)
    {
        var result = Major.CompareTo(other.Major);
        if (result == 0) result = Minor.CompareTo(other.Minor);
        if (result == 0) result = Patch.CompareTo(other.Patch);
        // At the same number, the stable release comes after its testing releases.
        if (result == 0) result = other.Type.CompareTo(Type);
        return result;
    }

    /// <summary>
    /// The output always has three numbers, so parsing 12 and printing it gives 12.0.0.
    /// </summary>
    public override string ToString() =>
        $"{Major}.{Minor}.{Patch}{(Type == OcctReleaseType.Testing ? "-testing" : string.Empty)}";
}

public class OcctRelease
{
    public OcctVersion Version { get; set; }
}

public class OcctReleaseWithChangelog
{
    public OcctRelease Release { get; set; }
}

public class OcctLatestReleaseWithChangelog
{
    public OcctReleaseWithChangelog Stable { get; set; }
    public OcctReleaseWithChangelog Testing { get; set; }
}
