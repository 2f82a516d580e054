/*
 * Declares splash screen data: a settable message, logo and splash bitmaps, a collab flag, edition
 * text and a logo height.
 */
using Avalonia.Media.Imaging;

namespace OcctCoreGui.Interfaces.ViewModels.Splash;

public interface ISplashScreenViewModel : IViewModelBase
{
    string Message { get; set; }
    Bitmap OcctLogo { get; }
    Bitmap CollabLogo { get; }
    bool IsCollab { get; }
    Bitmap SplashImage { get; }
    string EditionStr { get; }
    double LogoHeight { get; }
}
