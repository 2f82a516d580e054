/*
 * Holds the settings a CPU stress test ran with: data set size, instruction set, steady or
 * variable load, normal or extreme mode, thread count and memory used. Each setter goes through
 * RaiseAndSetIfChanged, so bound views are notified only when a value really differs from the
 * stored one.
 */
using ReactiveUI;

namespace OcctCore.Models.Tests.CpuOcct;

public enum CpuOcctDataSet
{
    Small,
    Medium,
    Large
}

public enum CpuOcctInstructionSet
{
    /// <summary>
    /// Auto is member zero, so a result whose instruction set was never set reads as Auto.
    /// </summary>
    Auto,
    Sse,
    Avx,
    Avx2,
    Avx512
}

public enum CpuOcctLoadType
{
    Steady,
    Variable
}

public enum CpuOcctMode
{
    Normal,
    Extreme
}

public enum CpuOcctThreads
{
    Auto,
    Fixed,
    Advanced
}

public class CpuOcctTestResult : TestResult
{
    /// <summary>
    /// Memory used and thread count are plain ints with no range check here; both read zero until a
    /// run fills them.
    /// </summary>
    private int _memoryUsed;
    private int _threadCount;
    private CpuOcctDataSet _dataSet;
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

    public CpuOcctDataSet DataSet
    {
        get => _dataSet;
        set => this.RaiseAndSetIfChanged(ref _dataSet, value);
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
