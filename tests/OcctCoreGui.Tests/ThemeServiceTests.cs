/*
 * Checks how ThemeService picks a skin from bytes at the end of the launcher file. It also checks
 * how the service installs the active theme and the font sizes into the application's merged
 * resource dictionaries, and how it maps a usage percentage to a bar colour. Each test builds the
 * service over fresh temporary settings and a launcher file in the temp folder.
 */
using Avalonia;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using OcctCore.Interfaces.Services.Folder;
using OcctCore.Models.Settings;
using OcctCore.Services.Steam;
using OcctCoreGui.Services.Theme;
using Xunit;

namespace OcctCoreGui.Tests;

public class ThemeServiceTests
{
    /// <summary>
    /// A folder service whose launcher is a new empty temporary file, holding no bytes unless
    /// LauncherEndingWith writes them.
    /// </summary>
    private class Launcher : IFolderService
    {
        public string LauncherExePath { get; } = Path.GetTempFileName();
        public string LauncherPath => Path.GetDirectoryName(LauncherExePath);
        public string TempPath => Path.GetTempPath();
    }

    private static Launcher LauncherEndingWith(params byte[] bytes)
    {
        var launcher = new Launcher();
        // A fixed two-byte prefix is followed by the given bytes, so those bytes form the file's
        // tail, where the service reads the marker and the skin.
        File.WriteAllBytes(launcher.LauncherExePath, [0x7F, 0x45, .. bytes]);
        return launcher;
    }

    private static Settings NewSettings() => new(Path.GetTempFileName() + ".json");

    private static object Resource(int index, string key) =>
        Application.Current!.Resources.MergedDictionaries[index].TryGetResource(key, null, out var value) ? value : null;

    [AvaloniaFact]
    public void ReadsTheSkinFromTheLaunchersLastBytes()
    {
        var ddr = new ThemeService(NewSettings(), new SteamworksService(),
            LauncherEndingWith(0x0C, 0xC7, 0x0C, 0xBA, 0x3E, 0, 0, (byte)SkinEnum.DDR));
        Assert.Equal(SkinEnum.DDR, ddr.ByteSkin);
        // DDR is restricted to another edition: the OCCT skin is used.
        Assert.Equal(SkinEnum.OCCT, ddr.Skin);

        // The tail is the same except that one marker byte is zero; the skin byte is then ignored
        // and ByteSkin is SkinEnum.OCCT.
        var noMarker = new ThemeService(NewSettings(), new SteamworksService(),
            LauncherEndingWith(0x0C, 0xC7, 0x0C, 0xBA, 0x00, 0, 0, (byte)SkinEnum.DDR));
        Assert.Equal(SkinEnum.OCCT, noMarker.ByteSkin);
    }

    [AvaloniaFact]
    public void AppliesTheSkinAndTheFontOffsetToTheAppResources()
    {
        var settings = NewSettings();
        settings.Values.FontSizeOffset = 2;
        var themeService = new ThemeService(settings, new SteamworksService(), new Launcher());

        // Index 0 of the merged dictionaries holds the active theme and index 1 the sizes, the
        // order the Resource helper relies on.
        Assert.Same(themeService.ActiveTheme.Resources, Application.Current!.Resources.MergedDictionaries[0]);
        // With offset 2 the headline is 28, and with -1 it becomes 25: a change of three offset
        // units moves the size by three.
        Assert.Equal(28d, Resource(1, "Headline1FontSize"));
        Assert.Equal(210d, Resource(1, "MainOcctTabHeaderWidth"));

        themeService.FontSizeOffset = -1;
        // The new offset reaches the resources only after the UI-thread jobs have run.
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(25d, Resource(1, "Headline1FontSize"));
        // The setter also writes the offset back to the settings.
        Assert.Equal(-1d, settings.Values.FontSizeOffset);
    }

    [AvaloniaFact]
    public void UsageBarGoesFromBlueThroughYellowToRed()
    {
        var themeService = new ThemeService(NewSettings(), new SteamworksService(), new Launcher());

        Assert.Equal(Avalonia.Media.Color.Parse("#00beff"), themeService.GetUsageBarSolidColorBrush(0).Color);
        // Yellow to red lowers the red and green channels.
        Assert.Equal(Avalonia.Media.Color.Parse("#D32F2F"), themeService.GetUsageBarSolidColorBrush(100).Color);
    }
}
