using System;
using System.IO;
using Avalonia.Platform;
using OcctCore.Helpers;
using OcctCore.Models.VersionUpdate;

namespace OcctCoreGui.Helpers
{
    /// <summary>
    /// Provides access to the OCCT Icon as the application start icon in Windows.
    /// </summary>
    public static class ApplicationIconHelper
    {
        /// <summary>
        /// This yields the .ico file resource stream.
        /// </summary>
        public static Stream GetIconResourceStream()
        {
            string file = VersionHelper.Edition == OcctEdition.Community ? "OCCT-CM.ico" : "OCCT.ico";
            return AssetLoader.Open(new Uri("avares://OCCTCoreGui/Assets/" + file));
        }

    }
}
