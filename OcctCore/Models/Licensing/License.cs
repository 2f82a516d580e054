using OcctCore.Interfaces.Models.Licensing;

namespace OcctCore.Models.Licensing;

public class License
{
    public string Email { get; set; }
    public DateTime Validity { get; set; }
}

/// <summary>
///     The licence state of the Personal edition, which has no licence.
/// </summary>
public class SoftwareLicense : ISoftwareLicense
{
    public License ActiveLicense => null;
    public bool HasLicense => ActiveLicense != null;
    public bool IsLicenseValid => HasLicense && ActiveLicense.Validity > DateTime.Now;
}
