using ReactiveUI;

namespace OcctCore.Models.Tests;

/// <summary>
///     The result of a test, filled while the test runs.
/// </summary>
public abstract class TestResult : ReactiveObject
{
    private int _cycle;

    public int Cycle
    {
        get => _cycle;
        set => this.RaiseAndSetIfChanged(ref _cycle, value);
    }
}
