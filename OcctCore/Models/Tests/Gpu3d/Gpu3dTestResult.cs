/*
 * Records how a 3D GPU test ran: with or without error detection, plus its shader complexity and
 * usage limit, each as a change-notifying property.
 */
using ReactiveUI;

namespace OcctCore.Models.Tests.Gpu3d;

public enum Gpu3dMode
{
    /// <summary>
    /// ErrorDetection is member zero, so a new result reports it by default.
    /// </summary>
    ErrorDetection,
    NoErrorDetection
}

public class Gpu3dTestResult : TestResult
{
    private Gpu3dMode _mode;
    private int _shaderComplexity;
    private int _usageLimit;

    public Gpu3dMode Mode
    {
        get => _mode;
        set => this.RaiseAndSetIfChanged(ref _mode, value);
    }

    public int ShaderComplexity
    {
        get => _shaderComplexity;
        set => this.RaiseAndSetIfChanged(ref _shaderComplexity, value);
    }

    public int UsageLimit
    {
        get => _usageLimit;
        set => this.RaiseAndSetIfChanged(ref _usageLimit, value);
    }
}
