namespace OcctCoreGui.Interfaces.Services.Theme;

public interface IThemeService {
    OcctCore.Models.Settings.SkinEnum Skin { get; }
    OcctCoreGui.Models.Theme.OcctTheme ActiveTheme { get; }
    double FontSizeOffset { get; set; }
    double MainMenuWidth { get; set; }
    Avalonia.Media.Imaging.Bitmap OcctLogo { get; set; }
    bool IsCollab { get; set; }
    Avalonia.Media.Imaging.Bitmap CollabLogo { get; set; }
    Avalonia.Media.Imaging.Bitmap SplashImage { get; set; }
    bool ShowThemeSwitch { get; }
    OcctCore.Models.Settings.SkinEnum ByteSkin { get; set; }
    int SplashLogoHeight { get; set; }
    bool ShowLogoInMainWindow { get; set; }

    string GetStringColor(string name);
    Avalonia.Media.SolidColorBrush GetSolidColorBrush(string name);
    Avalonia.Media.Color GetColor(string name);
    void ApplyTheme(OcctCore.Models.Settings.SkinEnum skin);

    Avalonia.Media.SolidColorBrush GetCoreUsageSolidColorBrush(double percentage);
    Avalonia.Media.SolidColorBrush GetUsageBarSolidColorBrush(double percentage);
}
