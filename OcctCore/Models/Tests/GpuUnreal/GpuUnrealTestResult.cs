/*
 * Describes the load profile of an adaptive GPU test. IntensityType selects the profile, and the
 * fields are grouped by name prefix: two intensities and an interval for Switch, a preset type and
 * a load for Steady, and a minimum, maximum, step and step interval for Variable. The class keeps
 * every field regardless of the selected profile and never cross-checks them. Each setter raises a
 * change notification only when the value changes.
 */
using ReactiveUI;

namespace OcctCore.Models.Tests.GpuUnreal;

public enum GpuUnrealIntensityType
{
    /// <summary>
    /// Steady is member zero, so a new result reports the Steady profile.
    /// </summary>
    Steady,
    Variable,
    Switch,
    CoilWhine
}

public enum GpuUnrealSteadyIntensityType
{
    SteadyLightIntensity,
    SteadyHeavyIntensity,
    SteadyExtremeIntensity,
    SteadyCustomIntensity
}

public class GpuUnrealTestResult : TestResult
{
    private GpuUnrealIntensityType _intensityType;
    private int _switchFirstIntensity;
    private int _switchSecondIntensity;
    private int _switchInterval;
    private GpuUnrealSteadyIntensityType _steadyIntensityType;
    private int _steadyLoad;
    private int _variableMinIntensity;
    private int _variableMaxIntensity;
    private int _variableIntensityIncreaseStep;
    /// <summary>
    /// The variable step interval is a TimeSpan, unlike SwitchInterval, which is an int in
    /// milliseconds; convert with TimeSpan.FromMilliseconds when moving values between them.
    /// </summary>
    private TimeSpan _variableIntensityIncreaseInterval;
    /// <summary>
    /// Intensity is stored apart from the profile fields; nothing here ties it to them or bounds
    /// it.
    /// </summary>
    private int _intensity;

    public GpuUnrealIntensityType IntensityType
    {
        get => _intensityType;
        set => this.RaiseAndSetIfChanged(ref _intensityType, value);
    }

    public int SwitchFirstIntensity
    {
        get => _switchFirstIntensity;
        set => this.RaiseAndSetIfChanged(ref _switchFirstIntensity, value);
    }

    public int SwitchSecondIntensity
    {
        get => _switchSecondIntensity;
        set => this.RaiseAndSetIfChanged(ref _switchSecondIntensity, value);
    }

    /// <summary>
    ///     In milliseconds.
    /// </summary>
    public int SwitchInterval
    {
        get => _switchInterval;
        set => this.RaiseAndSetIfChanged(ref _switchInterval, value);
    }

    public GpuUnrealSteadyIntensityType SteadyIntensityType
    {
        get => _steadyIntensityType;
        set => this.RaiseAndSetIfChanged(ref _steadyIntensityType, value);
    }

    public int SteadyLoad
    {
        get => _steadyLoad;
        set => this.RaiseAndSetIfChanged(ref _steadyLoad, value);
    }

    public int VariableMinIntensity
    {
        get => _variableMinIntensity;
        set => this.RaiseAndSetIfChanged(ref _variableMinIntensity, value);
    }

    public int VariableMaxIntensity
    {
        get => _variableMaxIntensity;
        set => this.RaiseAndSetIfChanged(ref _variableMaxIntensity, value);
    }

    public int VariableIntensityIncreaseStep
    {
        get => _variableIntensityIncreaseStep;
        set => this.RaiseAndSetIfChanged(ref _variableIntensityIncreaseStep, value);
    }

    public TimeSpan VariableIntensityIncreaseInterval
    {
        get => _variableIntensityIncreaseInterval;
        set => this.RaiseAndSetIfChanged(ref _variableIntensityIncreaseInterval, value);
    }

    public int Intensity
    {
        get => _intensity;
        set => this.RaiseAndSetIfChanged(ref _intensity, value);
    }
}
