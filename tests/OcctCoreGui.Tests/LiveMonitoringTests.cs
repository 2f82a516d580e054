using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Interfaces.Models.SysInfo;
using OcctCore.Interfaces.Models.SysInfo.Cpu;
using OcctCore.Interfaces.Models.SysInfo.Gpu;
using OcctCore.Interfaces.Models.SysInfo.Memory;
using OcctCore.Models.Localization;
using OcctCore.Models.Monitoring;
using OcctCore.Models.Monitoring.Engine.HwInfo;
using OcctCore.Models.Settings;
using OcctCore.Models.SysInfo;
using OcctCore.Models.SysInfo.Cpu;
using OcctCore.Models.SysInfo.Linux;
using OcctCore.Services.Folder;
using OcctCore.Services.Steam;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using OcctCoreGui.Models.Monitoring.Summary;
using OcctCoreGui.Services.Monitoring;
using OcctCoreGui.Services.Theme;
using OcctCoreGui.UserControls.Monitor;
using OcctCoreGui.ViewModels.Monitor;
using OcctCoreGui.ViewModels.Monitor.Live;
using OxyPlot.Avalonia;
using OxyPlot.Series;
using Xunit;

namespace OcctCoreGui.Tests;

public class LiveMonitoringTests
{
    private record SysInfo(ICpuInfos CpuInfos, IMemoryInfos MemoryInfos, IGpuInfos GpuInfos) : ISysInfo;

    private record Monitoring(ObservableCollection<ISensor> Sensors) : IMonitoring;

    private class GpuChip(int id, string name) : IGpuChip
    {
        public int Id => id;
        public string Name => name;
        public double TotalMemory => 8192;
        public List<ISensor> CoreTemperatureSensors { get; } = [Sensor("GPU Temperature", SensorClass.Temperature, UnitOfMeasurement.Celsius, DeviceType.Gpu)];
        public List<ISensor> CoreVoltageSensors { get; } = [];
        public List<ISensor> PowerSensors { get; } = [];
        public List<ISensor> UsageSensors { get; } = [Sensor("GPU Usage", SensorClass.Loads, UnitOfMeasurement.Percentage, DeviceType.Gpu)];
        public List<ISensor> CoreFrequencySensors { get; } = [];
        public List<ISensor> MemoryUsageSensors { get; } = [];
    }

    private static HwInfoSensor Sensor(string name, SensorClass sensorClass, UnitOfMeasurement unit, DeviceType deviceType = DeviceType.Cpu) =>
        new(name, "Device", deviceType, sensorClass, unit);

    private static SysInfo MakeSysInfo(int gpuCount)
    {
        var chip = new CpuChip(0, "Test CPU") { UsageSensor = Sensor("CPU Total Usage", SensorClass.Loads, UnitOfMeasurement.Percentage) };
        chip.CoreFrequencySensors.Add(Sensor("Core #0 Clock", SensorClass.Clock, UnitOfMeasurement.MHz));
        foreach (var (number, type) in new[] { (0, CpuCoreType.Performance), (1, CpuCoreType.Efficiency) })
            chip.LogicalCores.Add(new CpuLogicalCore(number, type) { UsageSensor = Sensor($"Core #{number} Usage", SensorClass.Loads, UnitOfMeasurement.Percentage) });
        var cpuInfos = new CpuInfos { Frequency = 3000 };
        cpuInfos.CpuChips.Add(chip);
        var memoryInfos = new MemoryInfos
        {
            Size = 16384,
            MemoryLoadSensor = Sensor("Memory Load", SensorClass.Loads, UnitOfMeasurement.Percentage, DeviceType.Memory),
            PhysicalMemoryUsedSensor = Sensor("Physical Memory Used", SensorClass.Loads, UnitOfMeasurement.MB, DeviceType.Memory)
        };
        var gpuInfos = new GpuInfos();
        for (var i = 0; i < gpuCount; i++) gpuInfos.GpuChipSysInfos.Add(new GpuChip(i, "Test GPU"));
        return new SysInfo(cpuInfos, memoryInfos, gpuInfos);
    }

    [Fact]
    public void Service_BuildsCpuMemoryAndGpuSections()
    {
        var sysInfo = MakeSysInfo(2);
        var service = new LiveMonitoringService(sysInfo, new Monitoring([]));

        var sections = service.LiveMonitoring.Sections;
        Assert.Equal([DeviceType.Cpu, DeviceType.Memory, DeviceType.Gpu], sections.Select(s => s.DeviceType));
        var cpu = sections[0].SubSections.Single();
        Assert.Equal("Test CPU", cpu.Name);
        Assert.Equal(["CPU Total Usage", "Core #0 Clock"], cpu.Readings.Select(r => r.Sensor.Name));
        Assert.Equal(2, cpu.CoreUsages.Count);
        Assert.Equal(["Memory Load", "Physical Memory Used"], sections[1].SubSections.Single().Readings.Select(r => r.Sensor.Name));
        Assert.Equal(["1 - Test GPU", "2 - Test GPU"], sections[2].SubSections.Select(s => s.Name));
        Assert.Equal(8, service.Sensors.Count);

        Assert.Equal("Test GPU", new LiveMonitoringService(MakeSysInfo(1), new Monitoring([]))
            .LiveMonitoring.Sections[2].SubSections.Single().Name);
        Assert.Equal(2, new LiveMonitoringService(MakeSysInfo(0), new Monitoring([])).LiveMonitoring.Sections.Count);
    }

    [Fact]
    public void Reading_IsOutOf100ForPercentagesAndFollowsTheSensorsMaximumWithAutoMax()
    {
        var usage = Sensor("Usage", SensorClass.Loads, UnitOfMeasurement.Percentage);
        Assert.Equal(100, new LiveMonitoringReading(usage, true, true, 3).Max);

        var clock = Sensor("Clock", SensorClass.Clock, UnitOfMeasurement.MHz);
        var autoMax = new LiveMonitoringReading(clock, true, true, 3000);
        var fixedMax = new LiveMonitoringReading(clock, true, false, 3000);
        clock.Update(2000);
        Assert.Equal(3000, autoMax.Max);
        clock.Update(4500);
        Assert.Equal(4500, autoMax.Max);
        Assert.Equal(3000, fixedMax.Max);
    }

    private static ThemeService NewThemeService(Settings settings) =>
        new(settings, new SteamworksService(), new FolderService());

    [AvaloniaFact]
    public void ReadingViewModel_FillsItsBarUpToTheMaximumInTheUsageColour()
    {
        var themeService = NewThemeService(new Settings(Path.GetTempFileName() + ".json"));
        var clock = Sensor("Clock", SensorClass.Clock, UnitOfMeasurement.MHz);
        var viewModel = new LiveMonitoringReadingViewModel(new Translator(), themeService,
            new LiveMonitoringReading(clock, true, false, 4000), (s, tip) => new SensorToolTipViewModel(new Translator(), s, tip));

        clock.Update(3000);

        Assert.Equal(4000, viewModel.Maximum);
        Assert.Equal("3000", viewModel.ValueStr);
        Assert.Equal("MHz", viewModel.Unit);
        Assert.Same(themeService.GetUsageBarSolidColorBrush(75), viewModel.IndicatorBrush);
    }

    [AvaloniaFact]
    public async Task GraphCollection_ShowsTheSensorsLeftByTheFilters()
    {
        var settings = new Settings(Path.GetTempFileName() + ".json");
        var themeService = NewThemeService(settings);
        var translator = new Translator();
        ObservableCollection<ISensor> sensors =
        [
            Sensor("CPU Total Usage", SensorClass.Loads, UnitOfMeasurement.Percentage),
            Sensor("CPU Package", SensorClass.Temperature, UnitOfMeasurement.Celsius),
            Sensor("Memory Load", SensorClass.Loads, UnitOfMeasurement.Percentage, DeviceType.Memory)
        ];
        var collection = new MonitoringGraphCollectionViewModel(sensors, settings,
            s => new MonitoringGraphViewModel(s, themeService, translator, (x, tip) => new SensorToolTipViewModel(translator, x, tip)),
            translator);

        async Task<string[]> Graphs(int count)
        {
            for (var i = 0; i < 250 && collection.ActiveGraphViewModels.Count != count; i++)
            {
                await Task.Delay(20);
                Dispatcher.UIThread.RunJobs();
            }
            return collection.ActiveGraphViewModels.Select(g => g.SensorName).ToArray();
        }

        Assert.Equal(3, (await Graphs(3)).Length);
        settings.Values.SensorClassStates.Single(s => s.SensorClass == SensorClass.Temperature).IsEnabled = false;
        Assert.Equal(["CPU Total Usage", "Memory Load"], await Graphs(2));
        settings.Values.DeviceTypeStates.Single(s => s.DeviceType == DeviceType.Memory).IsEnabled = false;
        Assert.Equal(["CPU Total Usage"], await Graphs(1));
        settings.Values.DeviceTypeStates.Single(s => s.DeviceType == DeviceType.Memory).IsEnabled = true;
        settings.Values.MonitoringTextFilter = "memory";
        Assert.Equal(["Memory Load"], await Graphs(1));
    }

    [AvaloniaFact]
    public async Task Graph_PressingTheLineShowsItsValueAndUnitUntilReleased()
    {
        var translator = new Translator();
        var temperature = Sensor("CPU Package", SensorClass.Temperature, UnitOfMeasurement.Celsius);
        var viewModel = new MonitoringGraphViewModel(temperature, NewThemeService(new Settings(Path.GetTempFileName() + ".json")),
            translator, (x, tip) => new SensorToolTipViewModel(translator, x, tip)) { IsAreaVisible = true };
        foreach (var value in new[] { 40, 50, 60, 55 })
            temperature.Update(value);
        for (var i = 0; i < 250 && (viewModel.PlotModel?.Series.FirstOrDefault() as AreaSeries)?.Points.Count != 4; i++)
        {
            await Task.Delay(20);
            Dispatcher.UIThread.RunJobs();
        }
        var window = new Window { Width = 400, Height = 300, Content = new MonitoringGraph { DataContext = viewModel, ParentOpacity = 1 } };
        window.Show();
        Dispatcher.UIThread.RunJobs();
        var plotView = window.GetVisualDescendants().OfType<PlotView>().Single();
        var series = (AreaSeries)viewModel.PlotModel.Series[0];
        var onLine = series.Transform(series.Points[2]);
        var point = plotView.TranslatePoint(new Point(onLine.X, onLine.Y), window)!.Value;
        TrackerControl Tracker() => plotView.GetVisualDescendants().OfType<TrackerControl>().SingleOrDefault();

        window.MouseDown(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
        Assert.Equal("60 °C", Tracker()?.GetVisualDescendants().OfType<TextBlock>().Single().Text);

        window.MouseUp(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
        Assert.Null(Tracker());
        window.Close();
    }
}
