using OcctCore.Bootstrappers;

namespace OcctCoreGui.Bootstrappers;

/// <summary>
///     Starts the GUI over the core's bootstrapper.
/// </summary>
public abstract class CoreGuiBootstrap
{
    protected BaseBootstrap _baseBootstrap;

    public void Run(string[] args)
    {
    }
}
