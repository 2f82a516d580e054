using ReactiveUI;

namespace OcctCore.Models.Tests.Vram;

public class VramTestResult : TestResult
{
    private int _memory;

    /// <summary>
    ///     Video memory tested, in MB.
    /// </summary>
    public int Memory
    {
        get => _memory;
        set => this.RaiseAndSetIfChanged(ref _memory, value);
    }
}
