/*
 * Splash window that takes its icon from the stream ApplicationIconHelper returns. On systems
 * other than Windows it places itself in the centre of the primary screen's working area when its
 * startup location is CenterScreen.
 */
using Avalonia;
using Avalonia.Controls;
using OcctCoreGui.Helpers;
using System;

namespace OcctCoreGui.Views.Splash
{
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();

            Icon = new WindowIcon(ApplicationIconHelper.GetIconResourceStream());

            SetWindowStartupLocationWorkaround();
        }

        private void SetWindowStartupLocationWorkaround()
        {
            if (OperatingSystem.IsWindows())
            {
                return;
            }

            // At scale 1 the client size is used directly as pixels, so a 400x300 client gives a
            // 400x300 rectangle at the origin.
            const double scaleFactor = 1;

            var pixelSize = PixelSize.FromSize(ClientSize, scaleFactor);
            var windowRect = new PixelRect(PixelPoint.Origin, pixelSize);

            if (WindowStartupLocation == WindowStartupLocation.CenterScreen)
            {
                var primaryScreen = Screens.Primary;

                if (primaryScreen == null)
                {
                    // With no primary screen reported, the position is left to the platform.
                    return;
                }

                var primaryScreenRect = primaryScreen.WorkingArea;

                // A 400x300 window in a 1920x1040 working area at the origin gets position (760,
                // 370).
                var centeredWindowRect = primaryScreenRect.CenterRect(windowRect);

                Position = centeredWindowRect.Position;
            }
        }
    }
}
