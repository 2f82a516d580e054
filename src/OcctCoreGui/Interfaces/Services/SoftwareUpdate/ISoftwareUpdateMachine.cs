namespace OcctCoreGui.Interfaces.Services.SoftwareUpdate;

public interface ISoftwareUpdateMachine {
    OcctCore.Models.VersionUpdate.OcctRelease NewRelease { get; set; }
    float DownloadProgress { get; set; }
    OcctCoreGui.Services.SoftwareUpdate.SoftwareUpdateMachineState State { get; set; }
    bool AutoUpdatesAllowed { get; }

    void CheckForUpdateInBackground();
    System.Threading.Tasks.Task DownloadAsync();
    System.Threading.Tasks.Task CancelDownloadAsync();
}
