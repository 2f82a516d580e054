// Stand-in for the product's native stress engines (CPU, memory, GPU, VRAM, drive test programs): every test
// gets the same plain checksum workload on the CPU; the memory a CPU test uses is its threads' buffers.
using System.Numerics;
using System.Reactive.Concurrency;
using OcctCore.Interfaces.Models.Tests;
using OcctCore.Models.Tests;
using OcctCore.Models.Tests.CpuOcct;
using OcctCore.Models.Tests.CpuOnlyOcct;
using ReactiveUI;

namespace OcctCore.Models.Schedule;

/// <summary>
///     Each thread fills a buffer, checksums it twice and reports a mismatch as an error; every pass is a cycle.
/// </summary>
public class StressEngine : ITestEngine
{
    private const int BufferLength = 1 << 17;

    private long _passes;

    public async Task RunAsync(TestResult result, int threadCount, Action<string> reportError, CancellationToken token)
    {
        var memoryUsed = (int)((long)threadCount * BufferLength * sizeof(ulong) >> 20);
        if (result is CpuOcctTestResult cpu) RxApp.MainThreadScheduler.Schedule(() => cpu.MemoryUsed = memoryUsed);
        if (result is CpuOnlyOcctTestResult cpuOnly) RxApp.MainThreadScheduler.Schedule(() => cpuOnly.MemoryUsed = memoryUsed);
        var workers = Task.WhenAll(Enumerable.Range(1, threadCount).Select(thread =>
            Task.Factory.StartNew(() => Work(thread, reportError, token), TaskCreationOptions.LongRunning)));
        while (await Task.WhenAny(workers, Task.Delay(250)) != workers) PublishCycles(result);
        await workers;
        PublishCycles(result);
    }

    private void PublishCycles(TestResult result)
    {
        if (result is null) return;
        var passes = (int)Interlocked.Read(ref _passes);
        RxApp.MainThreadScheduler.Schedule(() => result.Cycle = passes);
    }

    private void Work(int thread, Action<string> reportError, CancellationToken token)
    {
        var buffer = new ulong[BufferLength];
        var value = (ulong)thread;
        while (!token.IsCancellationRequested)
        {
            for (var i = 0; i < buffer.Length; i++)
            {
                value ^= value << 13;
                value ^= value >> 7;
                value ^= value << 17;
                buffer[i] = value;
            }

            var first = Checksum(buffer);
            var second = Checksum(buffer);
            if (first != second) reportError($"Checksum mismatch on thread {thread}: {first:X16} then {second:X16}");
            Interlocked.Increment(ref _passes);
        }
    }

    private static ulong Checksum(ulong[] buffer)
    {
        ulong sum = 0;
        foreach (var value in buffer) sum = BitOperations.RotateLeft(sum, 7) ^ value;
        return sum;
    }
}
