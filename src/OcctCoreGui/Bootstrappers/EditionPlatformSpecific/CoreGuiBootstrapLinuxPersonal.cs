/*
 * Builds a Linux GUI bootstrapper by pairing the inherited personal GUI setup with a Linux base
 * bootstrap.
 */
using OcctCore.Bootstrappers.EditionPlatformSpecific;
using OcctCoreGui.Bootstrappers.EditionSpecific;

namespace OcctCoreGui.Bootstrappers.EditionPlatformSpecific
{
    public class CoreGuiBootstrapLinuxPersonal : CoreGuiBootstrapPersonal
    {
        public CoreGuiBootstrapLinuxPersonal() : base()
        {
            // Runs after the base constructor, so it overwrites any value the base constructor
            // stored in this field.
            _baseBootstrap = new BaseBootstrapLinuxPersonal();
        }
    }
}
