/*
 * Reports the Personal edition and installs a SoftwareLicense at construction, before any subclass
 * constructor body runs.
 */
using OcctCore.Models.Licensing;
using OcctCore.Models.VersionUpdate;

namespace OcctCore.Bootstrappers.EditionSpecific;

public abstract class BaseBootstrapPersonal : BaseBootstrap
{
    public override OcctEdition Edition => OcctEdition.Personal;

    protected BaseBootstrapPersonal()
    {
        SoftwareLicense = new SoftwareLicense();
    }
}
