/*
 * Builds the whole sensor set once, in the constructor, by probing each kernel source and
 * registering a sensor only where that source answers now; each sensor is paired with a read
 * function in _readers. The constructor also writes the new sensors back into the system info: CPU
 * chip usage, clock, temperature, voltage and power, memory load, used and temperature, GPU sensor
 * lists and TJunction. Poll refreshes the shared snapshots, runs every reader on the calling
 * thread and hands the finite results to the main-thread scheduler for Update. Start must follow
 * construction, and Dispose stops the timer.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reactive.Concurrency;
using System.Text.RegularExpressions;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Models.Monitoring.Engine.HwInfo;
using OcctCore.Models.SysInfo;
using OcctCore.Models.SysInfo.Linux;
using ReactiveUI;

namespace OcctCore.Models.Monitoring.Engine.Linux;

/// <summary>
///     The monitoring engine on Linux: creates a sensor for each source the machine has
///     (/proc/stat, cpufreq or /proc/cpuinfo, /proc/meminfo, DRM cards, hwmon, thermal zones, powercap)
///     and updates them every second once started.
/// </summary>
public sealed class LinuxMonitoring : IMonitoring, IDisposable
{
    private readonly string _root;
    /// <summary>
    /// Each sensor with the closure that produces its next reading; a null result skips that sensor
    /// for one poll.
    /// </summary>
    private readonly List<(HwInfoSensor Sensor, Func<double?> Read)> _readers = new();
    /// <summary>
    /// Set when any core's clock falls back to /proc/cpuinfo, so that Poll re-parses that file only
    /// when needed.
    /// </summary>
    private readonly bool _readsCpuInfoClocks;
    /// <summary>
    /// Set when memory use was readable at construction; Poll then refreshes _memoryUsedMb for both
    /// memory sensors.
    /// </summary>
    private readonly bool _readsMemory;
    /// <summary>
    /// The previous /proc/stat snapshot. Usage is the difference between two snapshots, and this
    /// one stays null until the first Poll.
    /// </summary>
    private Dictionary<string, (double Total, double Idle)> _previousStat;
    private Dictionary<string, (double Total, double Idle)> _stat;
    /// <summary>
    /// The shared cpuinfo clock snapshot read by every fallback clock closure, replaced whole on
    /// each Poll.
    /// </summary>
    private Dictionary<int, double> _cpuInfoClocks = new();
    /// <summary>
    /// Used memory in MB from the last Poll, shared by the load sensor and the used sensor.
    /// </summary>
    private double? _memoryUsedMb;
    /// <summary>
    /// The construction time, used by Start to space the first Poll from the constructor's stat
    /// snapshot.
    /// </summary>
    private readonly long _created = Stopwatch.GetTimestamp();
    private Timer _timer;

    public ObservableCollection<ISensor> Sensors { get; } = new();

    public LinuxMonitoring(LinuxSysInfo sysInfo)
    {
        _root = sysInfo.Root;
        // Read first, so the core filter below has keys to check and the first usage delta has a
        // baseline.
        _stat = ReadStat();
        // The casts throw InvalidCastException unless the chips and cores are the concrete CpuChip
        // and CpuLogicalCore types.
        var chips = sysInfo.CpuInfos.CpuChips.Cast<CpuChip>().ToList();
        var cpuInfoClocks = ReadCpuInfoClocks();

        foreach (var chip in chips)
        {
            var cores = chip.LogicalCores.Cast<CpuLogicalCore>().Where(c => _stat.ContainsKey($"cpu{c.Number}")).ToList();
            // Only cores with a cpuN line in /proc/stat get usage sensors, and a chip with none
            // gets no total. The chip total adds the jiffy deltas of its cores before dividing, so
            // it is not an average of the core percentages.
            if (cores.Count > 0)
                chip.UsageSensor = Add(Cpu("CPU Total Usage", chip, SensorClass.Loads, UnitOfMeasurement.Percentage),
                    () => Usage(cores.Select(c => $"cpu{c.Number}")));
            foreach (var core in cores)
                core.UsageSensor = Add(Cpu($"Core #{core.Number} Usage", chip, SensorClass.Loads, UnitOfMeasurement.Percentage),
                    () => Usage([$"cpu{core.Number}"]));

            // Clock sensors cover every logical core, not only the ones found in /proc/stat.
            foreach (CpuLogicalCore core in chip.LogicalCores)
            {
                var file = SysFs.CpuPath(_root, core.Number, "cpufreq/scaling_cur_freq");
                Func<double?> read;
                // cpufreq reports kHz, so 3600000 becomes 3600 MHz. Without it the core uses the
                // cpuinfo "cpu MHz" snapshot, and a core with neither source gets no clock sensor.
                if (SysFs.ReadNumber(file) is not null)
                    read = () => SysFs.ReadNumber(file) / 1000;
                else if (cpuInfoClocks.ContainsKey(core.Number))
                {
                    // Enables re-reading /proc/cpuinfo in Poll; it is set only when at least one
                    // core uses it.
                    _readsCpuInfoClocks = true;
                    read = () => _cpuInfoClocks.TryGetValue(core.Number, out var mhz) ? mhz : null;
                }
                else continue;
                chip.CoreFrequencySensors.Add(Add(Cpu($"Core #{core.Number} Clock", chip, SensorClass.Clock, UnitOfMeasurement.MHz), read));
            }
        }

        var memory = (MemoryInfos)sysInfo.MemoryInfos;
        // The memory sensors exist only if both MemTotal and MemAvailable were found.
        if (ReadMemoryUsedMb() is not null)
        {
            _readsMemory = true;
            // Load divides used MB by memory.Size; for example 4096 used with a Size of 16384
            // gives 25.
            memory.MemoryLoadSensor = Add(new HwInfoSensor("Memory Load", "Memory", DeviceType.Memory, SensorClass.Loads,
                UnitOfMeasurement.Percentage), () => _memoryUsedMb / memory.Size * 100);
            memory.PhysicalMemoryUsedSensor = Add(new HwInfoSensor("Physical Memory Used", "Memory", DeviceType.Memory,
                SensorClass.Loads, UnitOfMeasurement.MB), () => _memoryUsedMb);
        }

        // GPU hwmon folders are collected first so that the general hwmon pass skips them and does
        // not add the same readings twice.
        var gpuHwmons = AddGpuSensors(sysInfo.GpuInfos.GpuChipSysInfos.Cast<GpuChip>());
        AddHwmonSensors(chips, (CpuInfos)sysInfo.CpuInfos, memory, gpuHwmons);
        AddThermalZoneSensors();
        AddPowerSensors(chips);
    }

    /// <summary>
    ///     Polls once now, then every second until disposed.
    /// </summary>
    public void Start()
    {
        // Let the first usage and power deltas span more than a few jiffies.
        var wait = TimeSpan.FromMilliseconds(250) - Stopwatch.GetElapsedTime(_created);
        // Sleeps only the remainder, so a constructor that took 100 ms waits 150 ms; the sleep
        // blocks the calling thread.
        if (wait > TimeSpan.Zero) Thread.Sleep(wait);
        // The first Poll runs synchronously, so its readings are already scheduled when Start
        // returns.
        Poll();
        // Later polls run on thread-pool timer threads, one second apart, starting one second
        // after the first.
        _timer = new Timer(_ => Poll(), null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
    }

    /// <summary>
    ///     Reads every sensor whose source can be read now, and updates it on the main thread.
    /// </summary>
    public void Poll()
    {
        // The snapshot is shifted before the new read, so each usage closure sees the delta since
        // the last poll.
        _previousStat = _stat;
        _stat = ReadStat();
        // Both snapshots are refreshed before any reader runs, because the closures read these
        // fields, not the files.
        if (_readsCpuInfoClocks) _cpuInfoClocks = ReadCpuInfoClocks();
        if (_readsMemory) _memoryUsedMb = ReadMemoryUsedMb();
        // Readers returning null, NaN or an infinity are skipped this round and leave their
        // sensors unchanged; a usage delta of zero jiffies, for example, gives null.
        var readings = _readers.Select(r => (r.Sensor, Value: r.Read()))
            .Where(r => r.Value is { } value && double.IsFinite(value)).ToList();
        // The GUI binds the sensors: they change on its thread.
        RxApp.MainThreadScheduler.Schedule(() =>
        {
            // The values are captured in the list before scheduling, so the main thread only
            // applies them and never calls a reader.
            foreach (var (sensor, value) in readings) sensor.Update(value!.Value);
        });
    }

    /// <summary>
    /// Stops further polls; the sensors and readers stay registered.
    /// </summary>
    public void Dispose() => _timer?.Dispose();

    /// <summary>
    ///     Each GPU's usage and memory used from its device folder, and its readings from the device's hwmon folder;
    ///     returns the names of those hwmon folders.
    /// </summary>
    private HashSet<string> AddGpuSensors(IEnumerable<GpuChip> gpus)
    {
        var hwmons = new HashSet<string>();
        foreach (var gpu in gpus)
        {
            // Adds a sensor only if its file reads as a number now; later reads divide by the
            // divisor to convert units.
            void AddGpu(List<ISensor> sensors, string name, SensorClass sensorClass, UnitOfMeasurement unit, string file, double divisor)
            {
                if (SysFs.ReadNumber(file) is null) return;
                sensors.Add(Add(new HwInfoSensor(name, gpu.Name, DeviceType.Gpu, sensorClass, unit), () => SysFs.ReadNumber(file) / divisor));
            }

            AddGpu(gpu.UsageSensors, "GPU Usage", SensorClass.Loads, UnitOfMeasurement.Percentage, Path.Combine(gpu.Device, "gpu_busy_percent"), 1);
            // VRAM bytes divided by 1024 * 1024 give MB; for example 2147483648 gives 2048.
            AddGpu(gpu.MemoryUsageSensors, "GPU Memory Used", SensorClass.Loads, UnitOfMeasurement.MB, Path.Combine(gpu.Device, "mem_info_vram_used"), 1024 * 1024);
            foreach (var dir in Numbered(Path.Combine(gpu.Device, "hwmon"), "hwmon*", true))
            {
                // The folder name is recorded so that AddHwmonSensors skips the hwmon folder of
                // the same name under /sys/class/hwmon.
                hwmons.Add(Path.GetFileName(dir));
                // Prefers power1_average and uses power1_input only when the average does not
                // read; hwmon power is in microwatts, hence the 1e6 divisor.
                var power = Path.Combine(dir, SysFs.ReadNumber(Path.Combine(dir, "power1_average")) is null ? "power1_input" : "power1_average");
                // Temperatures in millidegrees and voltages in millivolts are divided by 1000, and
                // the clock in Hz by 1e6, so 1800000000 gives 1800 MHz.
                AddGpu(gpu.CoreTemperatureSensors, "GPU Temperature", SensorClass.Temperature, UnitOfMeasurement.Celsius, Path.Combine(dir, "temp1_input"), 1000);
                AddGpu(gpu.CoreVoltageSensors, "GPU Core Voltage", SensorClass.Voltage, UnitOfMeasurement.Volt, Path.Combine(dir, "in0_input"), 1000);
                AddGpu(gpu.PowerSensors, "GPU Power", SensorClass.Power, UnitOfMeasurement.Watt, power, 1e6);
                AddGpu(gpu.CoreFrequencySensors, "GPU Clock", SensorClass.Clock, UnitOfMeasurement.MHz, Path.Combine(dir, "freq1_input"), 1e6);
            }
        }
        return hwmons;
    }

    private void AddHwmonSensors(List<CpuChip> chips, CpuInfos cpuInfos, MemoryInfos memory, HashSet<string> gpuHwmons)
    {
        // Counts the CPU driver folders matched so far; in hwmon number order, the n-th such
        // folder goes to the n-th chip.
        var cpuHwmons = 0;
        foreach (var dir in Numbered(SysFs.Path(_root, "sys/class/hwmon"), "hwmon*", true))
        {
            if (gpuHwmons.Contains(Path.GetFileName(dir))) continue;
            var name = SysFs.ReadLine(Path.Combine(dir, "name")) ?? Path.GetFileName(dir);
            // Once every chip has a folder, any further CPU driver folders get no chip and are
            // handled like any other device.
            var chip = name is "coretemp" or "k10temp" or "zenpower" && cpuHwmons < chips.Count ? chips[cpuHwmons++] : null;
            var fans = Numbered(dir, "fan*_input");
            // A CPU match wins first, then the jc42 and spd5118 drivers count as memory, then any
            // folder with fan inputs counts as motherboard, and everything else is Other.
            var deviceType = chip is not null ? DeviceType.Cpu : name is "jc42" or "spd5118" ? DeviceType.Memory
                : fans.Count > 0 ? DeviceType.Motherboard : DeviceType.Other;

            var temperatures = new List<(HwInfoSensor Sensor, string Label, string Input)>();
            // Only temperature inputs that read as a number now get a sensor, named by their
            // _label file or else by the driver name.
            foreach (var input in Numbered(dir, "temp*_input").Where(f => SysFs.ReadNumber(f) is not null))
            {
                var label = SysFs.ReadLine(input.Replace("_input", "_label"));
                var sensor = Add(new HwInfoSensor(label ?? name, chip?.Name ?? name, deviceType, SensorClass.Temperature,
                    UnitOfMeasurement.Celsius), () => SysFs.ReadNumber(input) / 1000);
                temperatures.Add((sensor, label, input));
            }
            if (chip is not null && temperatures.Count > 0)
            {
                // A label starting with "Package" or equal to "Tctl" becomes the chip temperature;
                // otherwise the first input in number order does.
                var chosen = temperatures.FirstOrDefault(t =>
                    t.Label?.StartsWith("Package") == true || t.Label == "Tctl", temperatures[0]);
                chip.TemperatureSensors.Add(chosen.Sensor);
                // TJunction comes from _crit, else _max, else 0, in millidegrees, so 100000 gives
                // 100. While it is still 0, the next CPU folder tries again.
                if (cpuInfos.TJunction == 0)
                    cpuInfos.TJunction = (SysFs.ReadNumber(chosen.Input.Replace("_input", "_crit"))
                                          ?? SysFs.ReadNumber(chosen.Input.Replace("_input", "_max")) ?? 0) / 1000;
            }
            if (deviceType == DeviceType.Memory && temperatures.Count > 0)
                memory.MemoryTemperatureSensor ??= temperatures[0].Sensor;

            foreach (var input in Numbered(dir, "in*_input").Where(f => SysFs.ReadNumber(f) is not null))
            {
                var label = SysFs.ReadLine(input.Replace("_input", "_label"));
                var sensor = Add(new HwInfoSensor(label ?? $"Voltage #{Number(input)}", chip?.Name ?? name, deviceType,
                    SensorClass.Voltage, UnitOfMeasurement.Volt), () => SysFs.ReadNumber(input) / 1000);
                // On a CPU folder every voltage goes to that chip's VCore list. Elsewhere, only
                // inputs whose label contains "vcore" are added, to the first chip, and only if a
                // chip exists.
                if (chip is not null || label?.Contains("vcore", StringComparison.OrdinalIgnoreCase) == true)
                    (chip ?? chips.FirstOrDefault())?.VCoreSensors.Add(sensor);
            }

            // Fans are typed Motherboard and named after the driver whatever the folder's device
            // type; RPM values are used undivided.
            foreach (var input in fans.Where(f => SysFs.ReadNumber(f) is not null))
                Add(new HwInfoSensor(SysFs.ReadLine(input.Replace("_input", "_label")) ?? $"Fan #{Number(input)}", name,
                    DeviceType.Motherboard, SensorClass.Fan, UnitOfMeasurement.Rpm), () => SysFs.ReadNumber(input));
        }
    }

    private void AddThermalZoneSensors()
    {
        foreach (var dir in Numbered(SysFs.Path(_root, "sys/class/thermal"), "thermal_zone*", true))
        {
            // A zone that registered a hwmon device is read there already.
            var file = Path.Combine(dir, "temp");
            // Zones whose temp file does not read as a number are skipped as well.
            if (Directory.GetDirectories(dir, "hwmon*").Length > 0 || SysFs.ReadNumber(file) is null) continue;
            // Named by the zone's type file, else by its folder name, which also serves as the
            // device name.
            Add(new HwInfoSensor(SysFs.ReadLine(Path.Combine(dir, "type")) ?? Path.GetFileName(dir), Path.GetFileName(dir),
                DeviceType.Other, SensorClass.Temperature, UnitOfMeasurement.Celsius), () => SysFs.ReadNumber(file) / 1000);
        }
    }

    private void AddPowerSensors(List<CpuChip> chips)
    {
        foreach (var dir in Numbered(SysFs.Path(_root, "sys/class/powercap"), "intel-rapl:*", true))
        {
            // Top-level domains named "package-N" are the packages; others are sub-domains or platform (psys).
            var match = Regex.Match(SysFs.ReadLine(Path.Combine(dir, "name")) ?? "", @"^package-(\d+)$");
            // Only package-N domains whose N matches a chip Id get a power sensor; other domains
            // and unreadable counters are skipped.
            var chip = match.Success ? chips.FirstOrDefault(c => c.Id == int.Parse(match.Groups[1].Value)) : null;
            var file = Path.Combine(dir, "energy_uj");
            if (chip is null || SysFs.ReadNumber(file) is not { } energy) continue;

            // The starting energy reading seeds the closure's state, so the first Poll already
            // yields a delta.
            var last = (Energy: energy, Time: Stopwatch.GetTimestamp());
            chip.PowerSensors.Add(Add(Cpu("CPU Package Power", chip, SensorClass.Power, UnitOfMeasurement.Watt), () =>
            {
                if (SysFs.ReadNumber(file) is not { } now) return null;
                var time = Stopwatch.GetTimestamp();
                // Microjoules per microsecond equal watts; for example 30000000 µJ over 1000000 µs
                // gives 30 W.
                var watts = (now - last.Energy) / Stopwatch.GetElapsedTime(last.Time, time).TotalMicroseconds;
                // The state advances even when the result is discarded, so the reading after a
                // wrap is measured from the wrapped value.
                last = (now, time);
                return watts >= 0 ? watts : null; // the counter wrapped
            }));
        }
    }

    /// <summary>
    /// Registers the sensor with its reader and adds it to the public collection in creation order,
    /// then returns it so the caller can link it into the system info.
    /// </summary>
    private HwInfoSensor Add(HwInfoSensor sensor, Func<double?> read)
    {
        _readers.Add((sensor, read));
        Sensors.Add(sensor);
        return sensor;
    }

    private static HwInfoSensor Cpu(string name, CpuChip chip, SensorClass sensorClass, UnitOfMeasurement unit) =>
        new(name, chip.Name, DeviceType.Cpu, sensorClass, unit);

    private double? Usage(IEnumerable<string> keys)
    {
        double total = 0, idle = 0;
        foreach (var key in keys)
        {
            // A key missing from either snapshot is skipped, so a core that disappears just drops
            // out of the chip total.
            if (!_stat.TryGetValue(key, out var now) || !_previousStat.TryGetValue(key, out var before)) continue;
            total += now.Total - before.Total;
            idle += now.Idle - before.Idle;
        }
        // The busy share of elapsed jiffies: 400 total with 300 idle gives 25. With no elapsed
        // jiffies the result is null, which Poll skips.
        return total > 0 ? 100 * (total - idle) / total : null;
    }

    /// <summary>
    ///     The cpuN lines of /proc/stat: all jiffies (user to steal) and idle ones (idle, iowait).
    /// </summary>
    private Dictionary<string, (double Total, double Idle)> ReadStat() =>
        (SysFs.ReadText(SysFs.Path(_root, "proc/stat")) ?? string.Empty).Split('\n')
        .Where(l => l.StartsWith("cpu") && char.IsDigit(l[3]))
        .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        .ToDictionary(f => f[0], f =>
        {
            // The digit check drops the aggregate "cpu" line, so the keys are cpu0, cpu1 and so
            // on; only the first eight counters after the label are used, and a null read gives an
            // empty dictionary.
            var jiffies = f.Skip(1).Take(8).Select(j => double.Parse(j, CultureInfo.InvariantCulture)).ToArray();
            // Idle is the fourth plus the fifth counter; for example counters 100 0 50 800 20 0 30
            // 0 give a total of 1000 and idle of 820.
            return (jiffies.Sum(), jiffies[3] + jiffies[4]);
        });

    /// <summary>
    /// Maps each processor number to its "cpu MHz" value, parsed with the invariant culture;
    /// processors without that field are left out.
    /// </summary>
    private Dictionary<int, double> ReadCpuInfoClocks() =>
        SysFs.ReadCpuInfo(_root).Where(p => p.Values.ContainsKey("cpu MHz"))
            .ToDictionary(p => p.Number, p => double.Parse(p.Values["cpu MHz"], CultureInfo.InvariantCulture));

    private double? ReadMemoryUsedMb()
    {
        var memInfo = SysFs.ReadMemInfo(_root);
        // Used memory is MemTotal minus MemAvailable, divided by 1024 to turn kB into MB; for
        // example 16384000 minus 12288000 gives 4000.
        return memInfo.TryGetValue("MemTotal", out var total) && memInfo.TryGetValue("MemAvailable", out var available)
            ? (total - available) / 1024
            : null;
    }

    /// <summary>
    /// The first run of digits in the file name, so "temp12_input" gives 12; a name with no digits
    /// makes int.Parse throw.
    /// </summary>
    private static int Number(string path) =>
        int.Parse(Regex.Match(Path.GetFileName(path), @"\d+").Value);

    /// <summary>
    ///     The files (or folders) of a folder matching a pattern, in the order of the number in their name.
    /// </summary>
    private static List<string> Numbered(string dir, string pattern, bool folders = false) =>
        !Directory.Exists(dir) ? new List<string>()
        : (folders ? Directory.GetDirectories(dir, pattern) : Directory.GetFiles(dir, pattern)).OrderBy(Number).ToList();
}
