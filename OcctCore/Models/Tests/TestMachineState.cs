/*
 * Defines a test machine's lifecycle states and log line severities, plus a check for whether a
 * test is in progress.
 */
namespace OcctCore.Models.Tests;

public enum TestMachineState
{
    Idle,
    Starting,
    Running,
    Stopping,
    Finished,
    Aborted
}

public enum TestLogLineType
{
    Ok,
    Info,
    Warning,
    Error
}

public static class TestMachineStateExtensions
{
    /// <summary>
    /// Idle, Finished and Aborted all count as not executing.
    /// </summary>
    public static bool IsExecutingState(this TestMachineState state) =>
        state is TestMachineState.Starting or TestMachineState.Running or TestMachineState.Stopping;
}
