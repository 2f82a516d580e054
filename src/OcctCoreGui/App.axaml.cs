using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using OcctCoreGui.Bootstrappers;

namespace OcctCoreGui;

public class App : Application
{
    /// <summary>
    ///     The bootstrapper that starts the program once the framework is up.
    /// </summary>
    public CoreGuiBootstrap Bootstrap { get; init; }

    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (Bootstrap != null && ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            Bootstrap.Start(desktop);
        base.OnFrameworkInitializationCompleted();
    }
}
