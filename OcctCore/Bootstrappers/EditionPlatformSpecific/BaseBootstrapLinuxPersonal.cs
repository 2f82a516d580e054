using System.Runtime.InteropServices;
using OcctCore.Bootstrappers.EditionSpecific;

namespace OcctCore.Bootstrappers.EditionPlatformSpecific;

public class BaseBootstrapLinuxPersonal : BaseBootstrapPersonal
{
    public override bool IsOsSupported =>
        OperatingSystem.IsLinux() && RuntimeInformation.OSArchitecture is Architecture.X64 or Architecture.Arm64;
}
