/*
 * Lists six software-update states; Idle is value 0 and so the default.
 */
namespace OcctCoreGui.Services.SoftwareUpdate;

public enum SoftwareUpdateMachineState
{
    Idle,
    CheckingForUpdate,
    UpdateAvailable,
    NoUpdateAvailable,
    Downloading,
    Done
}
