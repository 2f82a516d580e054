/*
 * Lists seven software-update triggers; CheckForUpdate is value 0 and so the default.
 */
namespace OcctCoreGui.Services.SoftwareUpdate;

public enum SoftwareUpdateMachineTrigger
{
    CheckForUpdate,
    UpdateAvailable,
    NoUpdateAvailable,
    Download,
    CancelDownload,
    DownloadError,
    DownloadDone
}
