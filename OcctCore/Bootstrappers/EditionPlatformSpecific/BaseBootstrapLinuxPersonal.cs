/*
 * Runs the Personal edition on Linux, accepting only x64 or Arm64, and its StartCore builds the
 * Linux system info, starts monitoring over it and then publishes both.
 */
using System.Runtime.InteropServices;
using OcctCore.Bootstrappers.EditionSpecific;
using OcctCore.Models.Monitoring.Engine.Linux;
using OcctCore.Models.SysInfo.Linux;

namespace OcctCore.Bootstrappers.EditionPlatformSpecific;

public class BaseBootstrapLinuxPersonal : BaseBootstrapPersonal
{
    public override bool IsOsSupported =>
        OperatingSystem.IsLinux() && RuntimeInformation.OSArchitecture is Architecture.X64 or Architecture.Arm64;

    public override void StartCore()
    {
        var sysInfo = new LinuxSysInfo();
        var monitoring = new LinuxMonitoring(sysInfo);
        monitoring.Start();
        // Both are set only after Start returns, so an exception above leaves them unset.
        SysInfo = sysInfo;
        Monitoring = monitoring;
    }
}
