/*
 * Describes how a schedule runs: a machine starts an execution, stops it and retries its upload.
 * The execution exposes its state, the schedule, a read-only log, the current period, its timing,
 * its error counts and a certificate URL. Each period exposes its test type and result.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using OcctCore.Dto.Schedule;
using OcctCore.Interfaces.Models.Logging;
using OcctCore.Models.Tests;

namespace OcctCore.Interfaces.Models.Schedule;

public interface IScheduleExecution : INotifyPropertyChanged
{
    TestMachineState State { get; }
    ScheduleDto Schedule { get; }
    ReadOnlyObservableCollection<ILogLine> Log { get; }
    ISchedulePeriodExecution CurrentSchedulePeriodExecution { get; }
    TimeSpan Elapsed { get; }
    TimeSpan TotalDuration { get; }
    TestLogLineType MaxTestLogLineType { get; }
    int Errors { get; }
    int WheaErrors { get; }
    string StabilityCertificateUrl { get; }
}

public interface ISchedulePeriodExecution : INotifyPropertyChanged
{
    TestType TestType { get; }
    TestResult Result { get; }
}

public interface IScheduleMachine : INotifyPropertyChanged
{
    IScheduleExecution Execution { get; }
    Task StartAsync(ScheduleDto schedule);
    Task StopAsync();
    Task RetryUploadAsync();
}
