namespace OcctCoreGui.Bootstrappers.EditionSpecific;

public abstract class CoreGuiBootstrapPersonal : CoreGuiBootstrap
{
}
