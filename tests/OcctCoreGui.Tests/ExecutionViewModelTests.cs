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
using OcctCore.Services.Report;
using OcctCore.Interfaces.Models.Licensing;
using OcctCore.Interfaces.Services.TestServerCommunication;
using OcctCore.Models.Licensing;
using OcctCore.Models.Schedule;
using OcctCoreGui.Services.Theme;
using OcctCoreGui.TemplatedControls.Indicators;
using OcctCoreGui.ViewModels.Execution;
using ReactiveUI;
using Xunit;

namespace OcctCoreGui.Tests;

public class ExecutionViewModelTests
{
    private class Execution : ReactiveObject, IScheduleExecution
    {
        private int _errors;
        private int _wheaErrors;
        private TestLogLineType _maxTestLogLineType;
        private TestMachineState _state = TestMachineState.Running;

        public TestMachineState State
        {
            get => _state;
            set => this.RaiseAndSetIfChanged(ref _state, value);
        }

        public ScheduleDto Schedule { get; set; } = new();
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

    private class Uploader : ReactiveObject, IScheduleExecutionUploader
    {
        private UploadResult _uploadResult;

        public UploadResult UploadResult
        {
            get => _uploadResult;
            set => this.RaiseAndSetIfChanged(ref _uploadResult, value);
        }

        public Task<UploadResult> UploadAsync(ScheduleExecution execution) => Task.FromResult(UploadResult);
    }

    /// <summary>
    ///     A licence, as the editions that have one get it: the Personal edition has none.
    /// </summary>
    private class Licensed : ISoftwareLicense
    {
        public bool IsLicenseValid => true;
        public bool HasLicense => true;
        public License ActiveLicense => new() { Email = "user@example.com", Validity = DateTime.MaxValue };
    }

    private static readonly Translator Translator = new();

    private static ThemeService NewThemeService() =>
        new(new Settings(Path.GetTempFileName() + ".json"), new SteamworksService(), new FolderService());

    private static ScheduleExecutionViewModel NewViewModel(Execution execution, Settings settings, Uploader uploader,
        ISoftwareLicense license) =>
        new(_ => null, e => new ScheduleExecutionStatusViewModel(Translator, e, NewThemeService()), [], Translator,
            execution, settings, new ReportService(Translator), uploader, license, null, true);

    [AvaloniaFact]
    public void Buttons_ShowForTheEndOfTheirSchedules()
    {
        var settings = new Settings(Path.GetTempFileName() + ".json");
        var uploader = new Uploader();
        (bool, bool, bool) Buttons(ScheduleExecutionViewModel viewModel) =>
            (viewModel.ShowRetryButton, viewModel.ShowSaveReportButton, viewModel.ShowOpenStabilityCertificateButton);
        Execution OneTime() => new() { Schedule = new ScheduleDto { ScheduleType = OcctScheduleType.OneTime } };

        var notUploaded = OneTime();
        var viewModel = NewViewModel(notUploaded, settings, uploader, new Licensed());
        Assert.Equal((false, false, false), Buttons(viewModel)); // running
        notUploaded.State = TestMachineState.Finished;
        Assert.Equal((false, true, false), Buttons(viewModel)); // no upload: the report is the result

        settings.Values.AllowSolronorUpload = true;
        var uploaded = OneTime();
        viewModel = NewViewModel(uploaded, settings, uploader, new Licensed());
        uploaded.State = TestMachineState.Finished;
        uploader.UploadResult = new UploadResult { UploadStatus = UploadStatus.Failed };
        Assert.Equal((true, false, false), Buttons(viewModel));
        uploader.UploadResult = new UploadResult { UploadStatus = UploadStatus.Success };
        Assert.Equal((false, false, true), Buttons(viewModel));

        var custom = new Execution { Schedule = new ScheduleDto(), State = TestMachineState.Finished };
        Assert.True(NewViewModel(custom, settings, new Uploader(), new Licensed()).ShowSaveReportButton);
        Assert.False(NewViewModel(custom, settings, new Uploader(), new SoftwareLicense()).ShowSaveReportButton);
    }

    [AvaloniaFact]
    public void SaveReport_WritesAPng()
    {
        var file = Path.Combine(Path.GetTempPath(), $"occt-report-{Guid.NewGuid()}.png");
        var execution = new Execution { State = TestMachineState.Finished };
        NewViewModel(execution, new Settings(Path.GetTempFileName() + ".json"), new Uploader(), new Licensed()).SaveReport(file);

        Assert.Equal([0x89, (byte)'P', (byte)'N', (byte)'G'], File.ReadAllBytes(file)[..4]);
        File.Delete(file);
    }

    [AvaloniaFact]
    public void StatusLabel_ShowsErrorsThenWheaErrorsElseNone()
    {
        var execution = new Execution();
        var status = new ScheduleExecutionStatusViewModel(Translator, execution, NewThemeService());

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
