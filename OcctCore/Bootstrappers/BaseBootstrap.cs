using System.IO;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Licensing;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Interfaces.Models.Settings;
using OcctCore.Interfaces.Models.SysInfo;
using OcctCore.Interfaces.Services.Folder;
using OcctCore.Models.Localization;
using OcctCore.Models.Settings;
using OcctCore.Models.VersionUpdate;
using OcctCore.Services.Folder;

namespace OcctCore.Bootstrappers;

/// <summary>
///     Creates the core services, in the order the program starts them.
/// </summary>
public abstract class BaseBootstrap
{
    public abstract OcctEdition Edition { get; }
    public IFolderService FolderService { get; private set; }
    public ISettings Settings { get; private set; }
    public ITranslator Translator { get; private set; }
    public ISoftwareLicense SoftwareLicense { get; protected set; }
    public ISysInfo SysInfo { get; protected set; }
    public IMonitoring Monitoring { get; protected set; }

    /// <summary>
    ///     Whether this build runs on the machine's operating system and processor.
    /// </summary>
    public virtual bool IsOsSupported => true;

    public void InitFolders()
    {
        VersionHelper.Edition = Edition;
        FolderService = new FolderService();
    }

    public void InitSettings() => Settings = new Settings(Path.Combine(Services.Folder.FolderService.ConfigPath, "settings.json"));

    public void InitTranslator() => Translator = new Translator();

    /// <summary>
    ///     Reads the system info and starts the monitoring engine.
    /// </summary>
    public virtual void StartCore()
    {
    }
}
