/*
 * Builds the hardware description once, at construction, from kernel files under a given root
 * folder. Processors from /proc/cpuinfo are grouped by physical id into chips, and their cores are
 * tagged from the hybrid core lists. Memory size comes from /proc/meminfo and GPUs from DRM card
 * folders. SysFs holds the file readers, which the schedule machine also uses for memory error
 * counts.
 */
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using OcctCore.Interfaces.Models.Monitoring;
using OcctCore.Interfaces.Models.SysInfo;
using OcctCore.Interfaces.Models.SysInfo.Cpu;
using OcctCore.Interfaces.Models.SysInfo.Gpu;
using OcctCore.Interfaces.Models.SysInfo.Memory;
using OcctCore.Models.SysInfo.Cpu;

namespace OcctCore.Models.SysInfo.Linux;

/// <summary>
///     The machine's processors, memory and GPUs, read from /proc and /sys under a root folder.
///     The sensors are filled in by the monitoring engine.
/// </summary>
public class LinuxSysInfo : ISysInfo
{
    public string Root { get; }
    public ICpuInfos CpuInfos { get; }
    public IMemoryInfos MemoryInfos { get; }
    public IGpuInfos GpuInfos { get; } = new GpuInfos();

    public LinuxSysInfo(string root = "/")
    {
        Root = root;
        // ReadCpuInfo splits /proc/cpuinfo at blank lines and keeps each block that has a
        // processor key. Each key maps to the text after its first colon, and the first of a
        // repeated key wins; a missing file gives no processors.
        var processors = SysFs.ReadCpuInfo(root);
        // ReadCpuList expands ranges, so "0-3,8" gives 0, 1, 2, 3 and 8; a missing file gives an
        // empty set, and every core is then Standard.
        var performance = SysFs.ReadCpuList(SysFs.Path(root, "sys/devices/cpu_core/cpus"));
        var efficiency = SysFs.ReadCpuList(SysFs.Path(root, "sys/devices/cpu_atom/cpus"));

        var cpuInfos = new CpuInfos
        {
            Frequency = processors.Max(p => SysFs.ReadNumber(SysFs.CpuPath(root, p.Number, "cpufreq/cpuinfo_max_freq")) ?? 0) / 1000,
            MaxTdp = (SysFs.ReadNumber(SysFs.Path(root, "sys/class/powercap/intel-rapl:0/constraint_0_max_power_uw")) ?? 0) / 1e6
        };
        // Processors without a physical id join package 0, and packages sort numerically, so "10"
        // follows "2"; chip ids follow that order from 0.
        var packages = processors.GroupBy(p => p.Values.GetValueOrDefault("physical id", "0"))
            .OrderBy(g => int.Parse(g.Key, CultureInfo.InvariantCulture));
        foreach (var package in packages)
        {
            var chip = new CpuChip(cpuInfos.CpuChips.Count,
                package.First().Values.GetValueOrDefault("model name", "CPU"));
            // A core found in both lists counts as Performance, because that list is checked
            // first.
            chip.LogicalCores.AddRange(package.Select(p => new CpuLogicalCore(p.Number,
                performance.Contains(p.Number) ? CpuCoreType.Performance
                : efficiency.Contains(p.Number) ? CpuCoreType.Efficiency
                : CpuCoreType.Standard)));
            cpuInfos.CpuChips.Add(chip);
        }
        CpuInfos = cpuInfos;

        // ReadMemInfo parses the text between the colon and "kB". MemTotal is in kB, so dividing
        // by 1024 gives MB; for example, 16318464 gives 15936, and a missing MemTotal gives 0.
        MemoryInfos = new MemoryInfos { Size = SysFs.ReadMemInfo(root).GetValueOrDefault("MemTotal") / 1024 };

        // Each DRM card with a device (its connectors, cardN-*, are not cards) is a GPU, in N order.
        var drm = SysFs.Path(root, "sys/class/drm");
        var cards = Directory.Exists(drm) ? Directory.GetDirectories(drm, "card*") : [];
        // Sorting by the parsed number puts card10 after card2, and GPU ids follow this order.
        foreach (var card in cards.Where(c => Regex.IsMatch(Path.GetFileName(c), @"^card\d+$"))
                     .OrderBy(c => int.Parse(Path.GetFileName(c)[4..], CultureInfo.InvariantCulture)))
        {
            var device = Path.Combine(card, "device");
            if (!Directory.Exists(device)) continue;
            // amdgpu leaves product_name empty on some cards.
            string Read(string file) => SysFs.ReadLine(Path.Combine(device, file)) is { Length: > 0 } text ? text : null;
            // The driver name is the last part of the driver link's target; without a link it is
            // null or empty.
            var driver = Path.GetFileName(new DirectoryInfo(Path.Combine(device, "driver")).LinkTarget);
            // Without a product name, the name is the driver plus the vendor and device ids with
            // "0x" removed, such as "drv abcd:1234". Trim drops the leading space when the driver
            // is empty.
            GpuInfos.GpuChipSysInfos.Add(new GpuChip(GpuInfos.GpuChipSysInfos.Count,
                Read("product_name") ?? $"{driver} {Read("vendor")?.Replace("0x", "")}:{Read("device")?.Replace("0x", "")}".Trim(), device)
            {
                TotalMemory = (SysFs.ReadNumber(Path.Combine(device, "mem_info_vram_total")) ?? 0) / 1024 / 1024
            });
        }
    }
}

public class CpuInfos : ICpuInfos
{
    public List<ICpuChip> CpuChips { get; } = new();
    public double TJunction { get; set; }
    public double MaxTdp { get; init; }
    public double Frequency { get; init; }
}

public class CpuChip(int id, string name) : ICpuChip
{
    public int Id { get; } = id;
    public string Name { get; } = name;
    public List<ISensor> TemperatureSensors { get; } = new();
    public List<ISensor> VCoreSensors { get; } = new();
    public List<ISensor> PowerSensors { get; } = new();
    public ISensor UsageSensor { get; set; }
    public List<ISensor> CoreFrequencySensors { get; } = new();
    public List<ICpuLogicalCore> LogicalCores { get; } = new();
}

/// <summary>
///     A logical core; Number is the kernel's processor number (cpuN).
/// </summary>
public class CpuLogicalCore(int number, CpuCoreType coreType) : ICpuLogicalCore
{
    public int Number { get; } = number;
    public CpuCoreType CoreType { get; } = coreType;
    public ISensor UsageSensor { get; set; }
}

public class MemoryInfos : IMemoryInfos
{
    public double Size { get; init; }
    public ISensor MemoryTemperatureSensor { get; set; }
    public ISensor MemoryLoadSensor { get; set; }
    public ISensor PhysicalMemoryUsedSensor { get; set; }
}

public class GpuInfos : IGpuInfos
{
    public List<IGpuChip> GpuChipSysInfos { get; } = new();
}

/// <summary>
///     A GPU; Device is its DRM card's device folder.
/// </summary>
public class GpuChip(int id, string name, string device) : IGpuChip
{
    public int Id { get; } = id;
    public string Name { get; } = name;
    public string Device { get; } = device;
    public double TotalMemory { get; init; }
    public List<ISensor> CoreTemperatureSensors { get; } = new();
    public List<ISensor> CoreVoltageSensors { get; } = new();
    public List<ISensor> PowerSensors { get; } = new();
    public List<ISensor> UsageSensors { get; } = new();
    public List<ISensor> CoreFrequencySensors { get; } = new();
    public List<ISensor> MemoryUsageSensors { get; } = new();
}

/// <summary>
///     Reads of /proc and /sys files; a missing or unreadable file gives null or an empty result.
/// </summary>
public static class SysFs
{
    /// <summary>
    /// Number is the block's processor value, and Values holds every key of the block.
    /// </summary>
    public record Processor(int Number, Dictionary<string, string> Values);

    public static string Path(string root, string relative) => System.IO.Path.Combine(root, relative);

    public static string CpuPath(string root, int number, string relative) =>
        Path(root, $"sys/devices/system/cpu/cpu{number}/{relative}");

    /// <summary>
    /// Only IO and access errors become null, and a missing file is an IOException; other
    /// exceptions still throw.
    /// </summary>
    public static string ReadText(string path)
    {
        try
        {
            return File.ReadAllText(path);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    /// <summary>
    /// Trimming strips the trailing newline of kernel files.
    /// </summary>
    public static string ReadLine(string path) => ReadText(path)?.Trim();

    /// <summary>
    /// Invariant culture and float style read "3.5" and "1e6" the same everywhere; unreadable or
    /// non-numeric text gives null.
    /// </summary>
    public static double? ReadNumber(string path) =>
        double.TryParse(ReadLine(path), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : null;

    /// <summary>
    ///     The "processor" blocks of /proc/cpuinfo.
    /// </summary>
    public static List<Processor> ReadCpuInfo(string root) =>
        (ReadText(Path(root, "proc/cpuinfo")) ?? string.Empty).Split("\n\n")
        .Select(block => block.Split('\n').Where(l => l.Contains(':'))
            .Select(l => l.Split(':', 2))
            .GroupBy(kv => kv[0].Trim())
            .ToDictionary(g => g.Key, g => g.First()[1].Trim()))
        .Where(values => values.ContainsKey("processor"))
        .Select(values => new Processor(int.Parse(values["processor"], CultureInfo.InvariantCulture), values))
        .ToList();

    /// <summary>
    ///     /proc/meminfo values, in kB.
    /// </summary>
    public static Dictionary<string, double> ReadMemInfo(string root) =>
        (ReadText(Path(root, "proc/meminfo")) ?? string.Empty).Split('\n')
        .Select(l => l.Split(':', 2))
        .Where(kv => kv.Length == 2)
        .ToDictionary(kv => kv[0], kv => double.Parse(kv[1].Replace("kB", "").Trim(), CultureInfo.InvariantCulture));

    /// <summary>
    ///     The memory errors the kernel's EDAC reports, corrected and uncorrected, over every memory controller.
    /// </summary>
    public static double ReadEdacErrors(string root)
    {
        var dir = Path(root, "sys/devices/system/edac/mc");
        // Sums ce_count and ue_count over each mc* folder, with a missing count taken as 0; for
        // example, mc0 with 3 and 1 and mc1 with 2 give 6. With no edac folder the total, and so
        // the schedule's delta, stays 0.
        return !Directory.Exists(dir) ? 0 : Directory.GetDirectories(dir, "mc*").Sum(mc =>
            (ReadNumber(Path(mc, "ce_count")) ?? 0) + (ReadNumber(Path(mc, "ue_count")) ?? 0));
    }

    /// <summary>
    ///     A kernel CPU list such as "0-3,8,10-11".
    /// </summary>
    public static HashSet<int> ReadCpuList(string path) =>
        (ReadLine(path) ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries)
        .Select(range => range.Split('-').Select(n => int.Parse(n, CultureInfo.InvariantCulture)).ToArray())
        .SelectMany(r => Enumerable.Range(r[0], r[^1] - r[0] + 1))
        .ToHashSet();
}
