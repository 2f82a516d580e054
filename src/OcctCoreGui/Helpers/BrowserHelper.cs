using System.Diagnostics;
using System.Runtime.InteropServices;

namespace OcctCoreGui.Helpers
{
    /// <summary>
    /// Provides the ability to open an URL on all major desktops.
    /// </summary>
    public static class BrowserHelper
    {
        /// <summary>
        /// Opens a default browser with a specified, unencoded URL for .net core 3
        /// </summary>
        /// <param name="url">unencoded URL</param>       
        public static void Open(string url)
        {
            // A null or empty URL is ignored instead of reaching Process.Start.
            if (string.IsNullOrEmpty(url))
                return;

            try
            {
                // On .NET Core this overload does not use the shell by default, so a URL usually
                // throws here and falls through to the platform branches below.
                Process.Start(url);
            }
            catch
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // UseShellExecute hands the URL to the default browser registered in Windows.
                    Process.Start(new ProcessStartInfo(url)
                    {
                        UseShellExecute = true,
                    });
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    Process.Start("xdg-open", url);
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    Process.Start("open", url);
                }
                else
                {
                    // Any other platform rethrows the original exception.
                    throw;
                }
            }
        }
    }
}
