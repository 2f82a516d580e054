/*
 * Supplies a splash screen view model with a loading message and an edition label. All image
 * properties stay null, IsCollab stays false and LogoHeight stays zero.
 */
using Avalonia.Media.Imaging;
using OcctCoreGui.Interfaces.ViewModels.Splash;

namespace OcctCoreGui.Mocks.ViewModels.Splash
{
    public class SplashScreenViewModelMock : ViewModelBaseMock, ISplashScreenViewModel
    {
        public string Message { get; set; }

        public Bitmap OcctLogo { get; }

        public Bitmap? CollabLogo { get; }

        public bool IsCollab { get; }

        public Bitmap SplashImage { get; }

        public string EditionStr { get; }
        public double LogoHeight { get; }

        public SplashScreenViewModelMock()
        {
            Message = "Loading...";
            EditionStr = "PERSONAL EDITION";
        }
    }
}
