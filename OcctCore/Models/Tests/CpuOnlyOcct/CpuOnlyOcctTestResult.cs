/*
 * Holds the settings of a CPU-only stress run, reusing the enums of the CPU test namespace. It
 * carries the same properties as CpuOcctTestResult except the data set, and each property raises a
 * change notification only on a real change.
 */
using OcctCore.Models.Tests.CpuOcct;
using ReactiveUI;

namespace OcctCore.Models.Tests.CpuOnlyOcct;

public class CpuOnlyOcctTestResult : TestResult
{
    /// <summary>
    /// Both counts start at zero and are not bounded by this class.
    /// </summary>
    private int _memoryUsed;
    private int _threadCount;
    private CpuOcctInstructionSet _occtInstructionSet;
    private CpuOcctLoadType _loadType;
    private CpuOcctMode _mode;

    public int MemoryUsed
    {
        get => _memoryUsed;
        set => this.RaiseAndSetIfChanged(ref _memoryUsed, value);
    }

    public int ThreadCount
    {
        get => _threadCount;
        set => this.RaiseAndSetIfChanged(ref _threadCount, value);
    }

    public CpuOcctInstructionSet OcctInstructionSet
    {
        get => _occtInstructionSet;
        set => this.RaiseAndSetIfChanged(ref _occtInstructionSet, value);
    }

    public CpuOcctLoadType LoadType
    {
        get => _loadType;
        set => this.RaiseAndSetIfChanged(ref _loadType, value);
    }

    public CpuOcctMode Mode
    {
        get => _mode;
        set => this.RaiseAndSetIfChanged(ref _mode, value);
    }
}
