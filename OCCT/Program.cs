/*
 * Starts the Linux Personal GUI bootstrapper, passing the command-line arguments.
 */
using OcctCoreGui.Bootstrappers.EditionPlatformSpecific;

namespace OCCT;

public static class Program
{
    [STAThread]
    public static void Main(string[] args) => new CoreGuiBootstrapLinuxPersonal().Run(args);
}
