using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Headless;
using Avalonia.ReactiveUI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: AvaloniaTestApplication(typeof(OcctCoreGui.Tests.TestApp))]

namespace OcctCoreGui.Tests;

public static class TestApp
{
    /// <summary>
    ///     The program's App, headless; settings in a temporary folder, the web API on a closed local port.
    /// </summary>
    // Run ReactiveUI as in the program: one main-thread scheduler for every thread, not one per test thread.
    private class ProgramMode : Splat.IModeDetector
    {
        public bool? InUnitTestRunner() => false;
    }

    [ModuleInitializer]
    public static void Init()
    {
        Splat.ModeDetector.OverrideModeDetector(new ProgramMode());
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("occt-tests").FullName);
        Environment.SetEnvironmentVariable("OCCT_API_URL", "http://127.0.0.1:9/");
        Environment.SetEnvironmentVariable("OCCT_WEBSITE_URL", "http://127.0.0.1:9/");
    }

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>()
            .UseSkia()
            .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false })
            .UseReactiveUI();
}
