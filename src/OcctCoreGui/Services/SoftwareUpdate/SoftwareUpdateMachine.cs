/*
 * Runs the in-app self-update as a Stateless state machine whose current state lives in the
 * observable State property, so each transition also raises a change notification for bindings. A
 * background check queries the update API, picks a stable or testing release, and moves to
 * UpdateAvailable or NoUpdateAvailable. A download request fetches the new executable into the
 * temp folder with throttled progress. On completion the launcher executable is replaced and
 * started with this process id, and the application shuts down. _cancelTokenSource is shared
 * between CancelDownloadAsync and the download entry handler, and when auto-updates are not
 * allowed the constructor stops before building the machine.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using CliWrap;
using Flurl;
using Flurl.Http;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Licensing;
using OcctCore.Interfaces.Models.Prerequisites;
using OcctCore.Interfaces.Models.Settings;
using OcctCore.Interfaces.Services.Folder;
using OcctCore.Interfaces.Services.Steam;
using OcctCore.Models.SysInfo;
using OcctCore.Models.VersionUpdate;
using OcctCoreGui.Helpers;
using OcctCoreGui.Interfaces.Services.SoftwareUpdate;
using OcctCoreGui.Interfaces.Services.Theme;
using ReactiveUI;
using Stateless;

namespace OcctCoreGui.Services.SoftwareUpdate
{
    public class SoftwareUpdateMachine : ReactiveObject, ISoftwareUpdateMachine
    {
        private readonly ISoftwareLicense _softwareLicense;
        private readonly ISettings _settings;
        private readonly ISteamworksService _steamworksService;
        private readonly IPrerequisiteManager _prerequisiteManager;
        private readonly IThemeService _themeService;
        private readonly IFolderService _folderService;
        /// <summary>
        /// Both base URLs can be overridden through environment variables, and the fallback is used
        /// only when the variable is unset.
        /// </summary>
        private static readonly string ApiUrl = Environment.GetEnvironmentVariable("OCCT_API_URL") ?? "https://api.updates.example/";
        private static readonly string WebsiteUrl = Environment.GetEnvironmentVariable("OCCT_WEBSITE_URL") ?? "https://www.updates.example/";
        private const string ReleaseAction = "api/occt/latest";

        /// <summary>
        /// Set only when the checked release is strictly newer than the running version; the
        /// download entry dereferences it.
        /// </summary>
        private OcctRelease? _newRelease;
        /// <summary>
        /// The buffer receives every progress report, while _downloadProgress holds the throttled
        /// copy exposed to bindings.
        /// </summary>
        private float _downloadProgressBuffer;
        private float _downloadProgress;
        private SoftwareUpdateMachineState _state;
        private StateMachine<SoftwareUpdateMachineState, SoftwareUpdateMachineTrigger> _stateMachine;
        private CancellationTokenSource? _cancelTokenSource;

        /// <summary>
        /// Overridable edition name sent with the release query, either in the request body or as a
        /// URL segment, and in the download URL path.
        /// </summary>
        protected virtual string Edition => "Personal";

        public OcctRelease? NewRelease
        {
            get => _newRelease;
            set => this.RaiseAndSetIfChanged(ref _newRelease, value);
        }

        private float DownloadProgressBuffer
        {
            get => _downloadProgressBuffer;
            set => this.RaiseAndSetIfChanged(ref _downloadProgressBuffer, value);
        }

        public float DownloadProgress
        {
            get => _downloadProgress;
            set => this.RaiseAndSetIfChanged(ref _downloadProgress, value);
        }

        public SoftwareUpdateMachineState State
        {
            get => _state;
            set => this.RaiseAndSetIfChanged(ref _state, value);
        }

        /// <summary>
        /// Name of the downloaded file in the temp folder, which is later copied over the launcher
        /// executable.
        /// </summary>
        private static string NewExeName => OperatingSystem.IsLinux() ? "NewOCCT" : "NewOCCT.exe";
        /// <summary>
        /// When this file exists on Linux, auto-updates are disabled.
        /// </summary>
        private static string NoUpdateFlagFileOnLinux => "/opt/occt/disable_update";

        /// <summary>
        /// Computed once in the constructor, so later changes to settings do not affect this
        /// instance.
        /// </summary>
        public bool AutoUpdatesAllowed { get; }

        public SoftwareUpdateMachine(IPrerequisiteManager prerequisiteManager, 
                                     ISoftwareLicense softwareLicense,
                                     ISettings settings,
                                     ISteamworksService steamworksService,
                                     IThemeService themeService,
                                     IFolderService folderService)
        {
            _prerequisiteManager = prerequisiteManager;
            _softwareLicense = softwareLicense;
            _settings = settings;
            _steamworksService = steamworksService;
            _themeService = themeService;
            _folderService = folderService;
            AutoUpdatesAllowed = IsAutoUpdateAllowed();
            // When updates are not allowed, neither the progress subscription nor the state
            // machine is built.
            if (!AutoUpdatesAllowed) return;
            // ThrottleFirst passes a value and then drops further ones for one second, so rapid
            // progress reports reach DownloadProgress at most about once per second.
            this.WhenAnyValue(x => x.DownloadProgressBuffer)
                .ThrottleFirst(TimeSpan.FromSeconds(1))
                .Subscribe(value => DownloadProgress = value);

            State = SoftwareUpdateMachineState.Idle;
            // Stateless reads and writes the state through State, so every transition raises a
            // property change notification.
            _stateMachine = new StateMachine<SoftwareUpdateMachineState, SoftwareUpdateMachineTrigger>(() => State,
                s => State = s);

            // Each state lists every trigger, because Stateless throws for a trigger that has no
            // transition in the current state; Ignore turns such a trigger into a no-op.
            _stateMachine.Configure(SoftwareUpdateMachineState.Idle)
                .Permit(SoftwareUpdateMachineTrigger.CheckForUpdate, SoftwareUpdateMachineState.CheckingForUpdate)
                .Ignore(SoftwareUpdateMachineTrigger.UpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.NoUpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.Download)
                .Ignore(SoftwareUpdateMachineTrigger.CancelDownload)
                .Ignore(SoftwareUpdateMachineTrigger.DownloadError)
                .Ignore(SoftwareUpdateMachineTrigger.DownloadDone);

            // Entering this state runs the update check, which itself fires UpdateAvailable or
            // NoUpdateAvailable to leave it.
            _stateMachine.Configure(SoftwareUpdateMachineState.CheckingForUpdate)
                .OnEntryAsync(CheckForUpdatesEntry)
                .Ignore(SoftwareUpdateMachineTrigger.CheckForUpdate)
                .Permit(SoftwareUpdateMachineTrigger.UpdateAvailable, SoftwareUpdateMachineState.UpdateAvailable)
                .Permit(SoftwareUpdateMachineTrigger.NoUpdateAvailable, SoftwareUpdateMachineState.NoUpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.Download)
                .Ignore(SoftwareUpdateMachineTrigger.CancelDownload)
                .Ignore(SoftwareUpdateMachineTrigger.DownloadError)
                .Ignore(SoftwareUpdateMachineTrigger.DownloadDone);

            // Every trigger is ignored here, so once no update has been found this instance never
            // checks again.
            _stateMachine.Configure(SoftwareUpdateMachineState.NoUpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.CheckForUpdate)
                .Ignore(SoftwareUpdateMachineTrigger.UpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.NoUpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.Download)
                .Ignore(SoftwareUpdateMachineTrigger.CancelDownload)
                .Ignore(SoftwareUpdateMachineTrigger.DownloadError)
                .Ignore(SoftwareUpdateMachineTrigger.DownloadDone);

            // The only way forward is an explicit Download; a cancelled or failed download returns
            // here, so it can be retried.
            _stateMachine.Configure(SoftwareUpdateMachineState.UpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.CheckForUpdate)
                .Ignore(SoftwareUpdateMachineTrigger.UpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.NoUpdateAvailable)
                .Permit(SoftwareUpdateMachineTrigger.Download, SoftwareUpdateMachineState.Downloading)
                .Ignore(SoftwareUpdateMachineTrigger.CancelDownload)
                .Ignore(SoftwareUpdateMachineTrigger.DownloadError)
                .Ignore(SoftwareUpdateMachineTrigger.DownloadDone);

            // Both cancel and error fall back to UpdateAvailable, which keeps NewRelease for
            // another attempt.
            _stateMachine.Configure(SoftwareUpdateMachineState.Downloading)
                .OnEntryAsync(DownloadingEntryAsync)
                .Ignore(SoftwareUpdateMachineTrigger.CheckForUpdate)
                .Ignore(SoftwareUpdateMachineTrigger.UpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.NoUpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.Download)
                .Permit(SoftwareUpdateMachineTrigger.CancelDownload, SoftwareUpdateMachineState.UpdateAvailable)
                .Permit(SoftwareUpdateMachineTrigger.DownloadError, SoftwareUpdateMachineState.UpdateAvailable)
                .Permit(SoftwareUpdateMachineTrigger.DownloadDone, SoftwareUpdateMachineState.Done);

            // A failed file replacement in DoneEntryAsync fires DownloadError, which returns the
            // machine to UpdateAvailable.
            _stateMachine.Configure(SoftwareUpdateMachineState.Done)
                .OnEntryAsync(DoneEntryAsync)
                .Ignore(SoftwareUpdateMachineTrigger.CheckForUpdate)
                .Ignore(SoftwareUpdateMachineTrigger.UpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.NoUpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.Download)
                .Ignore(SoftwareUpdateMachineTrigger.CancelDownload)
                .Permit(SoftwareUpdateMachineTrigger.DownloadError, SoftwareUpdateMachineState.UpdateAvailable)
                .Ignore(SoftwareUpdateMachineTrigger.DownloadDone);
        }

        /// <summary>
        /// Any one of these conditions blocks auto-update: the setting is Never, the Steamworks
        /// service reports running, the build edition is not one of the two allowed editions, or
        /// the Linux flag file exists.
        /// </summary>
        private bool IsAutoUpdateAllowed()
        {
            if (_settings.Values.CheckForUpdates == VersionUpdateCheckType.Never) return false;
            if (_steamworksService.IsSteamRunning) return false;
            if (VersionHelper.Edition != OcctEdition.OCCT && VersionHelper.Edition != OcctEdition.Personal) return false;
            if (OperatingSystem.IsLinux() && File.Exists(NoUpdateFlagFileOnLinux)) return false;
            return true;
        }

        public void CheckForUpdateInBackground()
        {
            if (!AutoUpdatesAllowed) return;
            // The trigger is fired on a thread-pool task that is not awaited, so the caller
            // returns at once and any exception from FireAsync is not seen by it.
            Task.Run(async () =>
            {
                await _stateMachine.FireAsync(SoftwareUpdateMachineTrigger.CheckForUpdate);
            });
        }

        public async Task DownloadAsync()
        {
            await _stateMachine.FireAsync(SoftwareUpdateMachineTrigger.Download);
        }

        public async Task CancelDownloadAsync()
        {
            // The token is cancelled before the trigger fires, so the pending download throws
            // TaskCanceledException and its handler exits quietly; the CancelDownload trigger then
            // moves Downloading back to UpdateAvailable.
            _cancelTokenSource?.Cancel();
            await _stateMachine.FireAsync(SoftwareUpdateMachineTrigger.CancelDownload);
        }

        private async Task CheckForUpdatesEntry()
        {
            try
            {
                OcctLatestReleaseWithChangelog newerVersions;
                // A licensed copy posts its license email and validity, theme skin and a
                // timestamp; otherwise the edition and OS are sent as URL path segments with a
                // plain GET.
                if (_softwareLicense.IsLicenseValid)
                {
                    var url = ApiUrl.AppendPathSegment(ReleaseAction);
                    newerVersions = await url.PostJsonAsync(new
                    {
                        edition = Edition,
                        email = _softwareLicense.ActiveLicense.Email,
                        validity = _softwareLicense.ActiveLicense.Validity,
                        timestamp = DateTime.Now,
                        skin = _themeService.ByteSkin
                    }).ReceiveJson<OcctLatestReleaseWithChangelog>();
                }
                else
                {
                    var os = OperatingSystem.IsLinux()
                        ? OperatingSystemEnum.Linux
                        : OperatingSystemEnum.Windows;
                    var url = ApiUrl.AppendPathSegment(ReleaseAction).AppendPathSegment(Edition).AppendPathSegment(os.ToString());
                    newerVersions = await url.GetAsync().ReceiveJson<OcctLatestReleaseWithChangelog>();
                }

                // The testing release is used only when the setting is Testing and the server
                // returned one. For example, with the setting Testing and a null Testing entry,
                // the Stable release is used.
                var newRelease = _settings.Values.CheckForUpdates == VersionUpdateCheckType.Testing && newerVersions.Testing != null
                    ? newerVersions.Testing.Release
                    : newerVersions.Stable.Release;
                var currentReleaseVersion = new OcctVersion(VersionHelper.Version);
                // Only a strictly newer version counts, and an equal or older one leads to
                // NoUpdateAvailable.
                if (newRelease.Version.CompareTo(currentReleaseVersion) > 0)
                {
                    NewRelease = newRelease;
                    await _stateMachine.FireAsync(SoftwareUpdateMachineTrigger.UpdateAvailable);
                }
                else
                {
                    await _stateMachine.FireAsync(SoftwareUpdateMachineTrigger.NoUpdateAvailable);
                }
            }
            catch (Exception)
            {
                // Any exception, whether from the request, the deserialisation or a missing field,
                // is treated as no update instead of being surfaced.
                await _stateMachine.FireAsync(SoftwareUpdateMachineTrigger.NoUpdateAvailable);
            }
        }

        private async Task DownloadingEntryAsync()
        {
            try
            {
                // Both progress values are reset so that a retried download starts from zero.
                DownloadProgress = 0;
                DownloadProgressBuffer = 0;
                using var client = new HttpClient();
                var osStr = OperatingSystem.IsLinux() ? "linux" : "windows";
                var downloadUrl = WebsiteUrl.AppendPathSegment($"api/occt/download/edition:{Edition}/os:{osStr}/skin:{(int)_themeService.ByteSkin}");
                // NewRelease is set before UpdateAvailable is first entered, and Download is
                // permitted only from there. A non-stable release adds a testing segment to the
                // URL.
                if (NewRelease!.Version.Type != OcctReleaseType.Stable)
                {
                    downloadUrl = downloadUrl.AppendPathSegment("/testing:true");
                }
                var filePath = Path.Combine(_folderService.TempPath, NewExeName);
                // Removes a leftover file from an earlier attempt before writing.
                if (File.Exists(filePath)) File.Delete(filePath);
                var progress = new Progress<float>();
                // Each reported value goes into the buffer, and the throttled subscription
                // forwards it to DownloadProgress.
                progress.ProgressChanged += (_, f) =>
                {
                    DownloadProgressBuffer = f;
                };
                // Kept in the field so that CancelDownloadAsync can cancel the running download.
                _cancelTokenSource = new CancellationTokenSource();
                // The stream is disposed before DownloadDone fires, so the file is closed when
                // DoneEntryAsync copies it.
                using (var file = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    await client.DownloadDataAsync(downloadUrl, file, progress, _cancelTokenSource.Token);
                }
                // Both values are written directly, because the throttle could drop the last
                // buffer value.
                DownloadProgressBuffer = 100;
                DownloadProgress = 100;
                await _stateMachine.FireAsync(SoftwareUpdateMachineTrigger.DownloadDone);
            }
            catch (TaskCanceledException)
            {
                // Ignore, handled by CancelDownloadAsync
            }
            catch (Exception)
            {
                // Any other failure returns to UpdateAvailable through DownloadError.
                await _stateMachine.FireAsync(SoftwareUpdateMachineTrigger.DownloadError);
            }
        }

        private async Task DoneEntryAsync()
        {
            // The downloaded file replaces the launcher executable, and the retries cover
            // transient copy failures.
            if (!await ReplaceWithRetryAsync(
                    Path.Combine(_folderService.TempPath, NewExeName),
                    _folderService.LauncherExePath))
            {
                await _stateMachine.FireAsync(SoftwareUpdateMachineTrigger.DownloadError);
                return;
            }

            if (OperatingSystem.IsLinux())
            {
                // Adds execute bits for user, group and others on top of the existing mode so the
                // copied launcher can be run.
                var mode = File.GetUnixFileMode(_folderService.LauncherExePath);
                File.SetUnixFileMode(_folderService.LauncherExePath,
                    mode | UnixFileMode.UserExecute | UnixFileMode.GroupExecute | UnixFileMode.OtherExecute);
            }

            // The launcher is started with this process id as its only argument and is not
            // awaited; with validation turned off, a non-zero exit code does not throw.
            _ = Cli
                .Wrap(_folderService.LauncherExePath)
                .WithArguments(builder => builder.Add(Process.GetCurrentProcess().Id))
                .WithWorkingDirectory(_folderService.LauncherPath)
                .WithValidation(CommandResultValidation.None).ExecuteAsync();
            
            // Short pause after starting the launcher, before this process shuts down.
            await Task.Delay(100);
            
            // Close main process
            if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktopApp)
            {
                // Shutdown runs on the UI thread with exit code 0; outside a classic desktop
                // lifetime the process is not shut down here.
                await Dispatcher.UIThread.InvokeAsync(() =>
                {
                    desktopApp.Shutdown(0);
                    return Task.CompletedTask;
                });
            }
        }
        
        /// <summary>
        /// Copies source over target, then deletes source, and returns false at once if either file
        /// is missing. Each failed copy waits delayMs, so with the defaults of 10 attempts and 300
        /// ms a copy that keeps failing returns false after ten delays, about 3 s.
        /// </summary>
        private static async Task<bool> ReplaceWithRetryAsync(
            string sourcePath,
            string targetPath,
            int maxAttempts = 10,
            int delayMs = 300,
            CancellationToken ct = default)
        {
            if (!File.Exists(targetPath))
            {
                return false;
            }

            if (!File.Exists(sourcePath))
            {
                return false;
            }

            for (var attempt = 1; attempt <= maxAttempts; attempt++)
            {
                // Cancellation is checked before each attempt and during the delay, and it
                // surfaces as an exception instead of false.
                ct.ThrowIfCancellationRequested();

                try
                {
                    File.Copy(sourcePath, targetPath, overwrite: true);

                    // If deleting the temp copy fails, the successful replacement still stands and
                    // true is returned.
                    SafeDelete(sourcePath);

                    return true;
                }
                catch
                {
                    // File is likely locked - wait a bit and try again
                }

                await Task.Delay(delayMs, ct);
            }

            return false;
        }
        
        /// <summary>
        /// Deletes the file if it exists, swallowing any exception and reporting it as false.
        /// </summary>
        private static bool SafeDelete(string path)
        {
            try
            {
                if (File.Exists(path)) File.Delete(path);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
