/*
 * Read-only licence state: whether a licence is valid, whether one exists, and the active licence.
 */
using OcctCore.Models.Licensing;

namespace OcctCore.Interfaces.Models.Licensing;

public interface ISoftwareLicense
{
    bool IsLicenseValid { get; }
    bool HasLicense { get; }
    License ActiveLicense { get; }
}
