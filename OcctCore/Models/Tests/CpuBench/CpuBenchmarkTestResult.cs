/*
 * Describes a CPU benchmark run by its instruction set and its thread mode, single or multiple.
 * The result object raises a ReactiveUI change notification whenever either setting takes a new
 * value.
 */
using ReactiveUI;

namespace OcctCore.Models.Tests.CpuBench;

public enum CpuBenchmarkInstructionSet
{
    Sse,
    Avx,
    Avx2,
    Avx512
}

public enum CpuBenchmarkThreads
{
    SingleThread,
    MultiThread
}

public static class CpuBenchmarkThreadsExtensions
{
    /// <summary>
    /// Maps a thread mode to its translator key; any value other than SingleThread, even an
    /// undefined cast, gets the multi-thread key.
    /// </summary>
    public static string GetTranslatorKey(this CpuBenchmarkThreads threads) =>
        threads == CpuBenchmarkThreads.SingleThread ? "CpuBenchmark|||SingleThread" : "CpuBenchmark|||MultiThread";
}

public class CpuBenchmarkTestResult : TestResult
{
    private CpuBenchmarkThreads _threads;
    private CpuBenchmarkInstructionSet _instructionSet;

    public CpuBenchmarkThreads Threads
    {
        get => _threads;
        set => this.RaiseAndSetIfChanged(ref _threads, value);
    }

    public CpuBenchmarkInstructionSet InstructionSet
    {
        get => _instructionSet;
        set => this.RaiseAndSetIfChanged(ref _instructionSet, value);
    }
}
