/*
 * Describes the software update service: a background update check, then an awaitable download
 * that can be cancelled, with the found release, download progress and state all exposed.
 */
using System.Threading.Tasks;
using OcctCore.Models.VersionUpdate;
using OcctCoreGui.Services.SoftwareUpdate;

namespace OcctCoreGui.Interfaces.Services.SoftwareUpdate;

public interface ISoftwareUpdateMachine
{
    OcctRelease NewRelease { get; set; }
    float DownloadProgress { get; set; }
    SoftwareUpdateMachineState State { get; set; }
    bool AutoUpdatesAllowed { get; }

    void CheckForUpdateInBackground();
    Task DownloadAsync();
    Task CancelDownloadAsync();
}
