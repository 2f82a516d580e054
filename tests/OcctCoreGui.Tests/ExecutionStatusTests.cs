using System.Collections.ObjectModel;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using OcctCore.Dto.Schedule;
using OcctCore.Interfaces.Models.Logging;
using OcctCore.Interfaces.Models.Schedule;
using OcctCore.Models.Localization;
using OcctCore.Models.Settings;
using OcctCore.Models.Tests;
using OcctCore.Services.Steam;
using OcctCore.Services.Folder;
using OcctCoreGui.Services.Theme;
using OcctCoreGui.TemplatedControls.Indicators;
using OcctCoreGui.ViewModels.Execution;
using ReactiveUI;
using Xunit;

namespace OcctCoreGui.Tests;

public class ExecutionStatusTests
{
    private class Execution : ReactiveObject, IScheduleExecution
    {
        private int _errors;
        private int _wheaErrors;
        private TestLogLineType _maxTestLogLineType;

        public TestMachineState State => TestMachineState.Running;
        public ScheduleDto Schedule { get; } = new();
        public ReadOnlyObservableCollection<ILogLine> Log { get; } = new([]);
        public ISchedulePeriodExecution CurrentSchedulePeriodExecution => null;
        public TimeSpan Elapsed => TimeSpan.FromSeconds(61);
        public TimeSpan TotalDuration => TimeSpan.FromHours(25);
        public string StabilityCertificateUrl => null;

        public TestLogLineType MaxTestLogLineType
        {
            get => _maxTestLogLineType;
            set => this.RaiseAndSetIfChanged(ref _maxTestLogLineType, value);
        }

        public int Errors
        {
            get => _errors;
            set => this.RaiseAndSetIfChanged(ref _errors, value);
        }

        public int WheaErrors
        {
            get => _wheaErrors;
            set => this.RaiseAndSetIfChanged(ref _wheaErrors, value);
        }
    }

    [AvaloniaFact]
    public void StatusLabel_ShowsErrorsThenWheaErrorsElseNone()
    {
        var settings = new Settings(Path.GetTempFileName() + ".json");
        var themeService = new ThemeService(settings, new SteamworksService(), new FolderService());
        var execution = new Execution();
        var status = new ScheduleExecutionStatusViewModel(new Translator(), execution, themeService);

        Assert.Equal("No errors detected", status.StatusLabel);
        execution.WheaErrors = 2;
        Assert.Equal("2 WHEA error(s) detected", status.StatusLabel);
        execution.Errors = 3;
        Assert.Equal("3 error(s) detected", status.StatusLabel);
        execution.MaxTestLogLineType = TestLogLineType.Error;
        Assert.Equal(StatusIndicatorState.Error, status.IndicatorState);
        Dispatcher.UIThread.RunJobs();
        Assert.Equal("00:01:01", status.Elapsed);
        Assert.Equal("25:00:00", status.TotalDuration);
    }
}
