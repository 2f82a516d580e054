/*
 * Exercises SoftwareUpdateMachine against a local web API server, together with the skin, font
 * size and snackbar behaviour of the GUI. Each test gets its own folder tree, whose launcher file
 * can end in a skin marker, plus fresh temporary settings. The edition is set through the static
 * VersionHelper.Edition, which tests put back to Personal because every test shares it. Update
 * tests start the background check, poll State until it settles, then download or cancel and
 * inspect the launcher and a file the served script writes. The snackbar test boots the full
 * bootstrapper and clicks in the headless window.
 */
using System.Text;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using OcctCore.Helpers;
using OcctCore.Interfaces.Services.Folder;
using OcctCore.Interfaces.Services.Steam;
using OcctCore.Models.Licensing;
using OcctCore.Models.Settings;
using OcctCore.Models.VersionUpdate;
using OcctCore.Services.Steam;
using OcctCoreGui.Bootstrappers.EditionPlatformSpecific;
using OcctCoreGui.Services.SoftwareUpdate;
using OcctCoreGui.Services.Theme;
using OcctCoreGui.ViewModels.Snackbar;
using WebApi;
using Xunit;

namespace OcctCoreGui.Tests;

public class UpdateAndSkinTests
{
    /// <summary>
    /// Five bytes that precede the skin bytes at the launcher's end; the tests follow them with two
    /// zero bytes and then the skin value.
    /// </summary>
    private static readonly byte[] SkinMarker = [0x0C, 0xC7, 0x0C, 0xBA, 0x3E];

    /// <summary>
    ///     A launcher file and a temp folder of their own.
    /// </summary>
    private class Folders : IFolderService
    {
        /// <summary>
        /// Each instance owns a new temp directory, so no two tests share a launcher or a temp
        /// folder.
        /// </summary>
        private readonly string _root = Directory.CreateTempSubdirectory("occt-update").FullName;

        public Folders(params byte[] launcher)
        {
            // The temp subfolder is created up front, because the update code works in it.
            Directory.CreateDirectory(TempPath);
            // The fixed two-byte prefix comes first, so the given bytes form the file's tail.
            File.WriteAllBytes(LauncherExePath, [0x7F, 0x45, .. launcher]);
        }

        public string LauncherExePath => Path.Combine(_root, "OCCT");
        public string LauncherPath => _root;
        public string TempPath => Path.Combine(_root, "temp");
    }

    /// <summary>
    /// Reports Steam as running, which must turn auto updates off.
    /// </summary>
    private class SteamRunning : ISteamworksService
    {
        public bool IsSteamRunning => true;
        public bool IsSteamDeck => false;
    }

    private static Settings NewSettings() => new(Path.GetTempFileName() + ".json");

    private static SoftwareUpdateMachine Machine(Settings settings, ISteamworksService steam, Folders folders,
        OcctEdition edition = OcctEdition.Personal)
    {
        // The static edition is set before building, because the machine and the theme service
        // read it; a caller passing another edition must restore Personal afterwards.
        VersionHelper.Edition = edition;
        // The machine gets its own ThemeService over the same settings and folders, so it sees the
        // launcher's skin bytes.
        return new SoftwareUpdateMachine(null, new SoftwareLicense(), settings, steam,
            new ThemeService(settings, new SteamworksService(), folders), folders);
    }

    private static async Task Until(Func<bool> condition)
    {
        // Polls every 20 ms and fails after 10 seconds, so a machine that never settles cannot
        // hang the run.
        var deadline = DateTime.UtcNow.AddSeconds(10);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < deadline, "timed out");
            await Task.Delay(20);
        }
    }

    private static async Task Check(SoftwareUpdateMachine machine)
    {
        machine.CheckForUpdateInBackground();
        // Waiting for either final state covers both outcomes, including a port where nothing
        // listens.
        await Until(() => machine.State is SoftwareUpdateMachineState.UpdateAvailable or SoftwareUpdateMachineState.NoUpdateAvailable);
    }

    [AvaloniaFact]
    public async Task UpdateCheck_OffersOnlyAVersionNewerThanTheRunningOne()
    {
        var folders = new Folders();
        var newer = Machine(NewSettings(), new SteamworksService(), folders);
        // The server has to answer before it is disposed, so the check is awaited inside the using
        // block and the state is read after it.
        using (var server = new WebApiServer(TestApp.WebApiPort, "1.0.1", null))
        {
            server.Start();
            await Check(newer);
        }
        Assert.Equal(SoftwareUpdateMachineState.UpdateAvailable, newer.State);
        Assert.Equal("1.0.1", newer.NewRelease.Version.ToString());

        // The running version is 1.0.0.
        var same = Machine(NewSettings(), new SteamworksService(), folders);
        using (var server = new WebApiServer(TestApp.WebApiPort, "1.0.0", null))
        {
            server.Start();
            await Check(same);
        }
        Assert.Equal(SoftwareUpdateMachineState.NoUpdateAvailable, same.State);
        Assert.Null(same.NewRelease);

        // Nothing listens on the port now: a failed connection must end as no update, not as an
        // error state.
        var noServer = Machine(NewSettings(), new SteamworksService(), folders);
        await Check(noServer);
        Assert.Equal(SoftwareUpdateMachineState.NoUpdateAvailable, noServer.State);
    }

    // The new launcher: writes its first argument to a file next to it.
    private const string Launcher = "#!/bin/sh\necho \"$1\" > \"$(dirname \"$0\")/started\"\nexit 0\n";

    /// <summary>
    /// Serves the shell script above as version 1.0.1 and returns the machine already in
    /// UpdateAvailable, together with the server, which the caller disposes.
    /// </summary>
    private static async Task<(SoftwareUpdateMachine, WebApiServer)> UpdateAvailable(Folders folders)
    {
        var served = Path.GetTempFileName();
        await File.WriteAllTextAsync(served, Launcher);
        var server = new WebApiServer(TestApp.WebApiPort, "1.0.1", served);
        server.Start();
        var machine = Machine(NewSettings(), new SteamworksService(), folders);
        await Check(machine);
        Assert.Equal(SoftwareUpdateMachineState.UpdateAvailable, machine.State);
        return (machine, server);
    }

    [AvaloniaFact]
    public async Task Download_ReplacesTheLauncher_AndStartsItWithTheProcessId()
    {
        // The running launcher carries the Intel skin: the download is asked for with that skin.
        var folders = new Folders([.. SkinMarker, 0, 0, (byte)SkinEnum.Intel]);
        // The server stays up for the download that follows.
        var (machine, server) = await UpdateAvailable(folders);
        using var _ = server;

        await machine.DownloadAsync();

        Assert.Equal(SoftwareUpdateMachineState.Done, machine.State);
        // The new launcher is the served script followed by the old launcher's tail (five marker
        // bytes, two zeros, the skin byte), so the skin survives the update.
        Assert.Equal([.. Encoding.UTF8.GetBytes(Launcher), .. SkinMarker, 0, 0, (byte)SkinEnum.Intel],
            File.ReadAllBytes(folders.LauncherExePath));
        // The replaced file must be executable for the user, or starting it would fail.
        Assert.True(File.GetUnixFileMode(folders.LauncherExePath).HasFlag(UnixFileMode.UserExecute));
        // No downloaded file may be left in the temp folder once the update is done.
        Assert.False(File.Exists(Path.Combine(folders.TempPath, "NewOCCT")));
        var started = Path.Combine(folders.LauncherPath, "started");
        // The script runs in another process, so waiting for the trailing newline avoids reading a
        // half-written file.
        await Until(() => File.Exists(started) && File.ReadAllText(started).EndsWith('\n'));
        // The script echoes its first argument, so the file holding this process's id shows what
        // the launcher was started with.
        Assert.Equal($"{Environment.ProcessId}\n", File.ReadAllText(started));
    }

    [AvaloniaFact]
    public async Task CancelDownload_ReturnsToUpdateAvailable_AndKeepsTheLauncher()
    {
        var folders = new Folders();
        // Kept to prove that cancelling leaves the launcher unchanged, byte for byte.
        var launcher = File.ReadAllBytes(folders.LauncherExePath);
        var (machine, server) = await UpdateAvailable(folders);
        using var _ = server;

        // The download's continuations run on this (UI) thread: it is still under way when cancelled.
        var download = machine.DownloadAsync();
        // The call returned at its first await, and the state is already Downloading.
        Assert.Equal(SoftwareUpdateMachineState.Downloading, machine.State);
        // Cancel is awaited before the download task, which must then complete without throwing,
        // with the state back at UpdateAvailable.
        await machine.CancelDownloadAsync();
        await download;

        Assert.Equal(SoftwareUpdateMachineState.UpdateAvailable, machine.State);
        Assert.Equal(launcher, File.ReadAllBytes(folders.LauncherExePath));
    }

    [AvaloniaFact]
    public void AutoUpdates_OnlyWhenChecking_OutsideSteam_InThePersonalOrOcctEdition()
    {
        var folders = new Folders();
        // The default case: fresh settings, Steam not running and the Personal edition.
        Assert.True(Machine(NewSettings(), new SteamworksService(), folders).AutoUpdatesAllowed);

        var never = NewSettings();
        never.Values.CheckForUpdates = VersionUpdateCheckType.Never;
        Assert.False(Machine(never, new SteamworksService(), folders).AutoUpdatesAllowed);

        Assert.False(Machine(NewSettings(), new SteamRunning(), folders).AutoUpdatesAllowed);

        try
        {
            // Machine sets the Pro edition here; the finally block restores Personal for the tests
            // that follow, since they share the static.
            Assert.False(Machine(NewSettings(), new SteamworksService(), folders, OcctEdition.Pro).AutoUpdatesAllowed);
        }
        finally
        {
            VersionHelper.Edition = OcctEdition.Personal;
        }
    }

    /// <summary>
    /// Searches the whole application resource tree, so keys from any merged dictionary are found.
    /// </summary>
    private static object AppResource(string key) =>
        Application.Current!.TryFindResource(key, out var value) ? value : null;

    private static Color Primary() => ((SolidColorBrush)AppResource("PrimaryBrush")).Color;

    [AvaloniaFact]
    public void Skins_PublicOnesApply_RestrictedOnesFallBackToOcct()
    {
        // Reset in case an earlier test left another edition set.
        VersionHelper.Edition = OcctEdition.Personal;
        var settings = NewSettings();
        var themeService = new ThemeService(settings, new SteamworksService(), new Folders());
        var occtPrimary = Primary();

        // In the Personal edition five skins can be selected and three cannot.
        Assert.All([SkinEnum.OCCT, SkinEnum.Elmetec, SkinEnum.BelraNia, SkinEnum.Mono, SkinEnum.Intel],
            skin => Assert.True(themeService.CanSelectSkin(skin)));
        Assert.All([SkinEnum.DDR, SkinEnum.Elnevio, SkinEnum.ZenviLor],
            skin => Assert.False(themeService.CanSelectSkin(skin)));

        // Applying a selectable skin changes the live skin, saves it in the settings and sets the
        // collab flag and logos.
        themeService.ApplyTheme(SkinEnum.Mono);
        Assert.Equal(SkinEnum.Mono, themeService.Skin);
        Assert.Equal(SkinEnum.Mono, settings.Values.Skin);
        Assert.True(themeService.IsCollab);
        Assert.NotNull(themeService.CollabLogo);
        Assert.NotNull(themeService.OcctLogo);
        Assert.NotEqual(occtPrimary, Primary());
        // What Mono does not override comes from the OCCT skin it merges.
        Assert.Equal(Color.Parse("#2D2D30"), ((SolidColorBrush)AppResource("Depth2BgBrush")).Color);

        // A restricted skin is not applied: the service falls back to SkinEnum.OCCT, clears the
        // collab logo and restores the primary colour.
        themeService.ApplyTheme(SkinEnum.Elnevio);
        Assert.Equal(SkinEnum.OCCT, themeService.Skin);
        Assert.False(themeService.IsCollab);
        Assert.Null(themeService.CollabLogo);
        Assert.Equal(occtPrimary, Primary());

        // The Extreme edition lifts the DDR restriction; only CanSelectSkin is checked before the
        // edition is reset.
        VersionHelper.Edition = OcctEdition.Extreme;
        try
        {
            Assert.True(themeService.CanSelectSkin(SkinEnum.DDR));
        }
        finally
        {
            VersionHelper.Edition = OcctEdition.Personal;
        }
    }

    [AvaloniaFact]
    public void Skin_AtStart_ComesFromTheSettings_OrFromTheLaunchersSkinBytes()
    {
        VersionHelper.Edition = OcctEdition.Personal;
        var mono = NewSettings();
        mono.Values.Skin = SkinEnum.Mono;
        // A selectable skin saved in the settings is used at start.
        Assert.Equal(SkinEnum.Mono, new ThemeService(mono, new SteamworksService(), new Folders()).Skin);

        var ddr = NewSettings();
        ddr.Values.Skin = SkinEnum.DDR;
        // A restricted skin saved in the settings falls back at start.
        Assert.Equal(SkinEnum.OCCT, new ThemeService(ddr, new SteamworksService(), new Folders()).Skin);

        // A launcher made for Intel shows Intel whatever the settings say, and offers no skin switch.
        var intel = new ThemeService(mono, new SteamworksService(), new Folders([.. SkinMarker, 0, 0, (byte)SkinEnum.Intel]));
        // The launcher's skin bytes win over the Mono choice in these settings.
        Assert.Equal(SkinEnum.Intel, intel.Skin);
        Assert.False(intel.ShowThemeSwitch);
        Assert.Same(intel.ActiveTheme.Resources, Application.Current!.Resources.MergedDictionaries[0]);
    }

    [AvaloniaFact]
    public void FontSizeOffset_ChangesTheChosenSkinsTextSizes()
    {
        VersionHelper.Edition = OcctEdition.Personal;
        var settings = NewSettings();
        settings.Values.Skin = SkinEnum.Mono;
        var themeService = new ThemeService(settings, new SteamworksService(), new Folders());
        // With fresh settings and the Mono skin, the headline size starts at 28.
        Assert.Equal(28d, AppResource("Headline1FontSize"));

        themeService.FontSizeOffset = 2;
        Dispatcher.UIThread.RunJobs();

        // Offset 2 raises the headline to 30; the tab header width and MainMenuWidth both become
        // 230.
        Assert.Equal(30d, AppResource("Headline1FontSize"));
        Assert.Equal(14d, AppResource("CaptionFontSize"));
        Assert.Equal(230d, AppResource("MainOcctTabHeaderWidth"));
        Assert.Equal(230d, themeService.MainMenuWidth);
    }

    private static TextBlock Message(Window window, string text)
    {
        // UI jobs and a layout pass run first, so a message just posted or just closed is
        // reflected in the visual tree.
        Dispatcher.UIThread.RunJobs();
        window.UpdateLayout();
        // Returns null when no TextBlock shows the text, and throws if more than one does.
        return window.GetVisualDescendants().OfType<TextBlock>().SingleOrDefault(t => t.Text == text);
    }

    [AvaloniaFact]
    public async Task Snackbar_ShowsInTheMainWindow_UntilClosedOrItsDurationIsOver()
    {
        var bootstrap = new CoreGuiBootstrapLinuxPersonal();
        // Boots the full application with no arguments and returns its main window.
        var window = await bootstrap.StartAsync([]);

        // Posted with a zero duration, this message is then removed by clicking its close button.
        bootstrap.SnackbarService.PostMessage("Report saved", SnackbarType.Ok, TimeSpan.Zero);
        var message = Message(window, "Report saved");
        Assert.NotNull(message);
        // The close button is the only Button in the nearest StackPanel around the message text.
        var close = message.GetVisualAncestors().OfType<StackPanel>().First().GetVisualDescendants().OfType<Button>().Single();
        // The headless mouse events take window coordinates, so the button's centre is translated
        // into the window's space.
        var center = close.TranslatePoint(new Point(close.Bounds.Width / 2, close.Bounds.Height / 2), window)!.Value;
        window.MouseDown(center, MouseButton.Left);
        window.MouseUp(center, MouseButton.Left);
        Assert.Null(Message(window, "Report saved"));

        // The 100 ms duration must remove the message by itself; waiting 300 ms leaves a margin
        // for the timer.
        bootstrap.SnackbarService.PostMessage("Update failed", SnackbarType.Error, TimeSpan.FromMilliseconds(100));
        Assert.NotNull(Message(window, "Update failed"));
        await Task.Delay(300);
        Assert.Null(Message(window, "Update failed"));
        // Closing the window ends the application this bootstrapper started.
        window.Close();
    }
}
