/*
 * Defines the GUI theme service: skin choice, named colour lookups returned as a string, brush or
 * Color, branding images, layout sizes, and brushes picked from a usage percentage.
 */
using Avalonia.Media;
using Avalonia.Media.Imaging;
using OcctCore.Models.Settings;
using OcctCoreGui.Models.Theme;

namespace OcctCoreGui.Interfaces.Services.Theme;

public interface IThemeService
{
    SkinEnum Skin { get; }
    OcctTheme ActiveTheme { get; }
    double FontSizeOffset { get; set; }
    double MainMenuWidth { get; set; }
    Bitmap OcctLogo { get; set; }
    bool IsCollab { get; set; }
    Bitmap CollabLogo { get; set; }
    Bitmap SplashImage { get; set; }
    bool ShowThemeSwitch { get; }
    SkinEnum ByteSkin { get; set; }
    int SplashLogoHeight { get; set; }
    bool ShowLogoInMainWindow { get; set; }

    string GetStringColor(string name);
    SolidColorBrush GetSolidColorBrush(string name);
    Color GetColor(string name);
    /// <summary>
    /// Skin and ActiveTheme have only getters here, so through this interface a skin change goes
    /// through this method.
    /// </summary>
    void ApplyTheme(SkinEnum skin);

    SolidColorBrush GetCoreUsageSolidColorBrush(double percentage);
    SolidColorBrush GetUsageBarSolidColorBrush(double percentage);
}
