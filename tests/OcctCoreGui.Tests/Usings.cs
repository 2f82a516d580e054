using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Headless;
using Avalonia.ReactiveUI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: AvaloniaTestApplication(typeof(OcctCoreGui.Tests.TestApp))]
// One application and UI thread for the whole run, as in the program: the cores that Start tests leave running
// post their sensor updates to it (a dispatcher made per test would see them come from a foreign thread).
[assembly: AvaloniaTestIsolation(AvaloniaTestIsolationLevel.PerAssembly)]

namespace OcctCoreGui.Tests;

public static class TestApp
{
    /// <summary>
    ///     The program's App, headless; settings in a temporary folder, the web API on a closed local port.
    /// </summary>
    /// <summary>
    ///     The port OCCT_API_URL and OCCT_WEBSITE_URL name; nothing listens there unless a test starts the web API stand-in.
    /// </summary>
    public static int WebApiPort { get; private set; }

    // Run ReactiveUI as in the program: one main-thread scheduler for every thread, not one per test thread.
    private class ProgramMode : Splat.IModeDetector
    {
        public bool? InUnitTestRunner() => false;
    }

    /// <summary>
    /// A module initializer runs before any test or the App, so the variables below are set before
    /// the program reads them.
    /// </summary>
    [ModuleInitializer]
    public static void Init()
    {
        Splat.ModeDetector.OverrideModeDetector(new ProgramMode());
        // Settings and error.log go to a fresh temp folder instead of the user's configuration.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("occt-tests").FullName);
        // Port 0 lets the OS pick a free port. The listener is stopped at once, so nothing listens
        // there.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        WebApiPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Environment.SetEnvironmentVariable("OCCT_API_URL", $"http://127.0.0.1:{WebApiPort}/");
        Environment.SetEnvironmentVariable("OCCT_WEBSITE_URL", $"http://127.0.0.1:{WebApiPort}/");
    }

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>()
            .UseSkia()
            .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false })
            .UseReactiveUI();
}
