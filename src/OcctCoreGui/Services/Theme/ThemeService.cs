/*
 * Picks, applies and exposes the GUI's visual theme for a running Avalonia application. The
 * constructor chooses a skin from a tag at the end of the launcher executable, the user's settings
 * and the current edition, then adds Steam Deck styles when needed and calls ApplyTheme.
 * ApplyTheme swaps the theme resource dictionary, rebuilds the scaled font dictionary, loads logo
 * bitmaps and writes the chosen skin back to settings. Color helpers read resources from the
 * application and build interpolated brushes for usage displays, cached per whole percent until
 * the next theme change. Changes to FontSizeOffset rebuild the font dictionary on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Styling;
using Avalonia.Threading;
using Newtonsoft.Json;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Settings;
using OcctCore.Interfaces.Services.Folder;
using OcctCore.Interfaces.Services.Steam;
using OcctCore.Models.Settings;
using OcctCore.Models.VersionUpdate;
using OcctCoreGui.Interfaces.Services.Theme;
using OcctCoreGui.Models.Theme;
using ReactiveUI;

namespace OcctCoreGui.Services.Theme;

public class ThemeService : ReactiveObject, IThemeService
{
    private readonly ISettings _settings;
    private readonly ISteamworksService _steamworksService;
    private readonly IFolderService _folderService;
    /// <summary>
    /// Four fixed stops for usage bars, placed at 0%, 50%, 75% and 100% by the four-color
    /// ColorInterpolation overload.
    /// </summary>
    private readonly Color _usageBarStartColor = Color.Parse("#00beff");
    private readonly Color _usageBarMiddleColor = Color.Parse("#4FB63A");
    private readonly Color _usageBarThreeForthColor = Color.Parse("#e4f107");
    private readonly Color _usageBarEndColor = Color.Parse("#D32F2F");
    /// <summary>
    /// Slots in Application.Current.Resources.MergedDictionaries that are overwritten by index, so
    /// the application must already hold entries at positions 0 and 1 before a theme is applied.
    /// </summary>
    private static readonly int FontResourceIndex = 1;
    private static readonly int ThemeResourceIndex = 0;
    private SkinEnum _skin;
    /// <summary>
    /// Skin read from the launcher executable's trailing bytes; it decides whether the user may
    /// pick a theme at all.
    /// </summary>
    private SkinEnum _byteSkin;
    private double _fontSizeOffset;
    private double _mainMenuWidth;
    private Bitmap? _occtLogo;
    private bool _isCollab;
    private Bitmap? _collabLogo;
    private Bitmap? _splashImage;
    private int _splashLogoHeight;
    private bool _showLogoInMainWindow;
    /// <summary>
    /// Every skin the service can apply; ApplyTheme and LoadLogos look skins up here with First, so
    /// any skin they receive must have an entry.
    /// </summary>
    private List<OcctTheme> _occtThemes;
    public SkinEnum Skin
    {
        get => _skin;
        private set => this.RaiseAndSetIfChanged(ref _skin, value);
    }
    public SkinEnum ByteSkin
    {
        get => _byteSkin;
        set => this.RaiseAndSetIfChanged(ref _byteSkin, value);
    }
    public double FontSizeOffset
    {
        get => _fontSizeOffset;
        set => this.RaiseAndSetIfChanged(ref _fontSizeOffset, value);
    }
    public double MainMenuWidth
    {
        get => _mainMenuWidth;
        set => this.RaiseAndSetIfChanged(ref _mainMenuWidth, value);
    }
    public Bitmap? OcctLogo
    {
        get => _occtLogo;
        set => this.RaiseAndSetIfChanged(ref _occtLogo, value);
    }
    public bool IsCollab
    {
        get => _isCollab;
        set => this.RaiseAndSetIfChanged(ref _isCollab, value);
    }
    public Bitmap? CollabLogo
    {
        get => _collabLogo;
        set => this.RaiseAndSetIfChanged(ref _collabLogo, value);
    }
    public Bitmap? SplashImage
    {
        get => _splashImage;
        set => this.RaiseAndSetIfChanged(ref _splashImage, value);
    }
    public int SplashLogoHeight
    {
        get => _splashLogoHeight;
        set => this.RaiseAndSetIfChanged(ref _splashLogoHeight, value);
    }
    public bool ShowLogoInMainWindow
    {
        get => _showLogoInMainWindow;
        set => this.RaiseAndSetIfChanged(ref _showLogoInMainWindow, value);
    }
    /// <summary>
    /// Returns null only if _skin has no entry in _occtThemes; ApplyTheme always stores a skin
    /// taken from the list.
    /// </summary>
    public OcctTheme ActiveTheme => _occtThemes.FirstOrDefault(t => t.SkinEnum == _skin);
    /// <summary>
    /// Set once in the constructor: true only when the executable tag resolves to Default or OCCT.
    /// </summary>
    public bool ShowThemeSwitch { get; }
    /// <summary>
    /// Caches keyed by whole percent 0 to 100, filled lazily by the brush getters and emptied by
    /// ApplyTheme.
    /// </summary>
    public Dictionary<int, SolidColorBrush> CoreUsageColorBrushes { get; } = new Dictionary<int, SolidColorBrush>();
    public Dictionary<int, SolidColorBrush> UsageBarColorBrushes { get; } = new Dictionary<int, SolidColorBrush>();

    public ThemeService(ISettings settings, ISteamworksService steamworksService, IFolderService folderService)
    {
        _settings = settings;
        _steamworksService = steamworksService;
        _folderService = folderService;
        _occtThemes = new List<OcctTheme>
        {
            new(SkinEnum.OCCT, "avares://OcctCoreGui/Theme/OcctResources.axaml", "avares://OcctCoreGui/Theme/OcctFontResources.axaml", false, new List<OcctEdition>(), false, true),
            new(SkinEnum.DDR, "avares://OcctCoreGui/Theme/GarlaVioResources.axaml", "avares://OcctCoreGui/Theme/GarlaVioFontResources.axaml", true, new List<OcctEdition>{OcctEdition.Extreme}, true, true),
            new(SkinEnum.Elmetec, "avares://OcctCoreGui/Theme/ElmetecResources.axaml", "avares://OcctCoreGui/Theme/ElmetecFontResources.axaml", false, new List<OcctEdition>(), false, true),
            new(SkinEnum.BelraNia, "avares://OcctCoreGui/Theme/BelraNiaResources.axaml", "avares://OcctCoreGui/Theme/BelraNiaFontResources.axaml", false, new List<OcctEdition>(), false, true),
            new(SkinEnum.Mono, "avares://OcctCoreGui/Theme/MonoResources.axaml", "avares://OcctCoreGui/Theme/MonoFontResources.axaml", false, new List<OcctEdition>(), false, false),
            new(SkinEnum.Elnevio, "avares://OcctCoreGui/Theme/ElnevioResources.axaml", "avares://OcctCoreGui/Theme/ElnevioFontResources.axaml", true, new List<OcctEdition>{OcctEdition.Extreme}, true, true),
            new(SkinEnum.ZenviLor, "avares://OcctCoreGui/Theme/ZenviLorResources.axaml", "avares://OcctCoreGui/Theme/ZenviLorFontResources.axaml", true, new List<OcctEdition>{OcctEdition.Extreme, OcctEdition.CI}, true, true),
            new(SkinEnum.Intel, "avares://OcctCoreGui/Theme/IntelResources.axaml", "avares://OcctCoreGui/Theme/IntelFontResources.axaml", false, new List<OcctEdition>(), false, true),
        };
        
        // The last 8 bytes of the launcher are decoded by GetSkinFromBytes; any unrecognised tag
        // yields OCCT.
        var skinBytes = FileHelper.GetLastBytes(_folderService.LauncherExePath, 8);
        ByteSkin = GetSkinFromBytes(skinBytes);
        SkinEnum skinToUse = ByteSkin;

        // A tagged skin this edition may not use falls back to Default, which then allows the
        // theme switch.
        if (!CanSelectSkin(skinToUse))
            skinToUse = SkinEnum.Default;

        // Only untagged or OCCT-tagged builds honour the skin saved in settings; any other tagged
        // skin is forced and the settings value is ignored.
        ShowThemeSwitch = skinToUse is SkinEnum.Default or SkinEnum.OCCT;
        if (ShowThemeSwitch)
        {
            skinToUse = settings.Values.Skin;
            var settingsTheme = _occtThemes.FirstOrDefault(t => t.SkinEnum == skinToUse);
            // Private themes cannot be reached through saved settings, only through the executable
            // tag.
            if (settingsTheme != null && settingsTheme.IsPrivate) 
                skinToUse = SkinEnum.Default;
            
            if(!CanSelectSkin(skinToUse))
                skinToUse = SkinEnum.Default;
        }
        
        // Default is never applied itself; it always resolves to the OCCT theme.
        if (skinToUse == SkinEnum.Default)
            skinToUse = SkinEnum.OCCT;
        
        // Assigned to the field so no change notification fires before the theme resources are in
        // place; ApplyTheme sets Skin afterwards.
        _skin = skinToUse;
        _fontSizeOffset = settings.Values.FontSizeOffset;

        // Steam Deck styles are added once here and are not touched by later theme switches.
        ApplyPlatformSpecificStyles();
        ApplyTheme(_skin);

        // WhenAnyValue also emits the current value on subscription, so the font dictionary is
        // rebuilt once more at startup besides any later offset change.
        this.WhenAnyValue(x => x.FontSizeOffset)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(_ => ApplyFontSize(Skin));
    }
    /// <summary>
    /// Default and OCCT are always allowed; skins missing from the list are refused; unrestricted
    /// skins are allowed; restricted ones only when VersionHelper.Edition is in their edition list.
    /// </summary>
    public bool CanSelectSkin(SkinEnum skin)
    {
        if (skin is SkinEnum.Default or SkinEnum.OCCT) return true;
        var theme = _occtThemes.FirstOrDefault(t => t.SkinEnum == skin);
        if (theme == null) return false;
        if (!theme.RestrictAccess) return true;
        return theme.RestrictToEditions.Contains(VersionHelper.Edition);
    }
    /// <summary>
    /// Accepts only an 8-byte array whose first five bytes match the expected tag, then reads the
    /// remaining three bytes as a big-endian integer. For example, a tail of 00 00 03 becomes 00 00
    /// 00 03 after a zero is prepended, is reversed on little-endian machines, and yields 3. Values
    /// that are not defined SkinEnum members, Default, or any exception all give OCCT.
    /// </summary>
    private SkinEnum GetSkinFromBytes(byte[]? skinBytes)
    {
        try
        {
            if (skinBytes is not { Length: 8 } || skinBytes[0] != 0x0c || skinBytes[1] != 0xC7 || skinBytes[2] != 0x0C || skinBytes[3] != 0xBA || skinBytes[4] != 0x3E)
                return SkinEnum.OCCT;
            
            byte[] bytesToEvaluate = skinBytes.Skip(5).ToArray();
            // Prepending a zero byte pads the three tail bytes to the four that ToInt32 needs,
            // keeping them as the low-order bytes.
            bytesToEvaluate = new byte[1].Concat(bytesToEvaluate).ToArray();
                        
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytesToEvaluate);

            var intVal = BitConverter.ToInt32(bytesToEvaluate);
            if (!Enum.IsDefined(typeof(SkinEnum), intVal))
                return SkinEnum.OCCT;
            var skinEnum = (SkinEnum)intVal;
            return skinEnum == SkinEnum.Default ? SkinEnum.OCCT : skinEnum;
        }
        catch
        {
            return SkinEnum.OCCT;
        }
    }
    /// <summary>
    /// A Default or disallowed skin is replaced by OCCT, so the resources, logos, settings and Skin
    /// always describe a permitted listed theme. Does nothing when no Application exists.
    /// </summary>
    public void ApplyTheme(SkinEnum skinEnum)
    {
        var app = Application.Current;
        if (app == null) return;

        SkinEnum skinToUse = (skinEnum != SkinEnum.Default && CanSelectSkin(skinEnum)) ? skinEnum : SkinEnum.OCCT;
        var theme = _occtThemes.First(t => t.SkinEnum == skinToUse);

        app.Resources.MergedDictionaries[ThemeResourceIndex] = theme.Resources; // Theme Resources
        // Any skin other than OCCT counts as a collaboration skin.
        IsCollab = skinToUse != SkinEnum.OCCT;
        ShowLogoInMainWindow = theme.ShowLogoInMainWindow;
        ApplyFontSize(skinToUse);
        LoadLogos(skinToUse);

        // Cached core-usage brushes derive from theme colors, so both caches are emptied and
        // rebuilt on demand for the new theme.
        CoreUsageColorBrushes.Clear();
        UsageBarColorBrushes.Clear();
        
        // Settings are updated before Skin raises its change notification.
        _settings.Values.Skin = skinToUse;
        Skin = skinToUse;
    }
    /// <summary>
    /// A logo key missing from the theme leaves the matching property at its previous value; an
    /// empty value or "NONE" in any letter case clears it to null.
    /// </summary>
    private void LoadLogos(SkinEnum skinEnum)
    {
        var app = Application.Current;
        if (app == null) return;
        
        var theme = _occtThemes.First(t => t.SkinEnum == skinEnum);
        if (theme.Resources.TryGetResource("OcctLogo", null, out var logoPath))
        {
            var logoPathStr = (string)logoPath;
            OcctLogo = string.IsNullOrEmpty(logoPathStr) || logoPathStr.ToUpper() == "NONE"
                ? null
                : LoadBitmap(logoPathStr);   
        }
        
        if (theme.Resources.TryGetResource("CollabLogo", null, out var collabLogoPath))
        {
            var collabLogoPathStr = (string)collabLogoPath;
            CollabLogo = string.IsNullOrEmpty(collabLogoPathStr) || collabLogoPathStr.ToUpper() == "NONE"
                ? null
                : LoadBitmap(collabLogoPathStr);
        }

        if (theme.Resources.TryGetResource("SplashImage", null, out var splashPath))
        {
            var splashPathStr = (string)splashPath;
            SplashImage = string.IsNullOrEmpty(splashPathStr) || splashPathStr.ToUpper() == "NONE"
                ? null
                : LoadBitmap(splashPathStr);   
        }
        
        // The Mono skin uses a taller splash logo (50) than all other skins (24).
        SplashLogoHeight = skinEnum == SkinEnum.Mono ? 50 : 24;
    }
    private static Bitmap LoadBitmap(string uri)
    {
        using var stream = AssetLoader.Open(new Uri(uri));
        return new Bitmap(stream);
    }
    /// <summary>
    /// Builds a new dictionary from the theme's loaded font resources rather than editing the
    /// shared one, so the offset is always added to base values and never accumulates. Keys
    /// containing "FontSize" get the offset added; MainOcctTabHeaderWidth gets five times the
    /// offset, e.g. a base of 200 with offset 2 becomes 210 and is also stored in MainMenuWidth.
    /// Values under those keys must be boxed doubles or the cast throws.
    /// </summary>
    private void ApplyFontSize(SkinEnum skinEnum)
    {
        var app = Application.Current;
        if(app == null) return; 
        
        var occtTheme = _occtThemes.FirstOrDefault(t => t.SkinEnum == skinEnum);
        // An unknown skin falls back to the OCCT font resources.
        if (occtTheme == null)
        {
            occtTheme = _occtThemes.First(t => t.SkinEnum == SkinEnum.OCCT);
        }
     
        var localFontDictionary = occtTheme.FontResources;
        var resourceDictionary = new ResourceDictionary();
        foreach (var resource in localFontDictionary.Loaded)
        {
            if (resource.Key is not string key)
                 resourceDictionary.Add(resource.Key, resource.Value);
            else if(key.Contains("FontSize"))
                resourceDictionary.Add(resource.Key, (double)resource.Value + _fontSizeOffset);
            else if (key == "MainOcctTabHeaderWidth")
            {
                MainMenuWidth = (double)resource.Value +  _fontSizeOffset * 5;
                resourceDictionary.Add(resource.Key, MainMenuWidth);
            }
            else
                resourceDictionary.Add(resource.Key, resource.Value);
        }

        app.Resources.MergedDictionaries[FontResourceIndex] = resourceDictionary;
        // Persists the current offset on every rebuild, including theme switches.
        _settings.Values.FontSizeOffset = FontSizeOffset;
    }
    public string GetStringColor(string name)
    {
        return GetColor(name).ToString();
    }
    /// <summary>
    /// Searches the application's resources; a Color is returned as is, a SolidColorBrush gives its
    /// color, and a missing resource, other type or absent application gives white.
    /// </summary>
    public Color GetColor(string name)
    {
    if (Application.Current == null || !Application.Current.TryFindResource(name, out var resObj))
        return Color.Parse("White");

    return resObj switch
    {
        Color colorValue => colorValue,
        SolidColorBrush brush => brush.Color,
        _ => Color.Parse("White")
    };
    }
    
    /// <summary>
    /// Rounds to a whole percent and clamps to 0 to 100, so 49.6 maps to 50 and -3 to 0, then
    /// interpolates from Depth4BgColor at 0% to PrimaryColor at 100% and caches the brush for that
    /// percent.
    /// </summary>
    public SolidColorBrush GetCoreUsageSolidColorBrush(double percentage)
    {
        int p = (int)Math.Round(percentage);
        if (p < 0) p = 0;
        if (p > 100) p = 100;

        if (CoreUsageColorBrushes.TryGetValue(p, out var found))
            return found;

        var startColor = GetColor("Depth4BgColor");
        var endColor = GetColor("PrimaryColor");
        var interpColor = ColorInterpolation(startColor, endColor, p / 100.0);

        var newBrush = new SolidColorBrush(interpColor, 1);
        CoreUsageColorBrushes[p] = newBrush;
        return newBrush;
    }

    /// <summary>
    /// Same rounding, clamping and caching as the core-usage brushes, but over the four fixed
    /// stops, so the result does not depend on the active theme's resources.
    /// </summary>
    public SolidColorBrush GetUsageBarSolidColorBrush(double percentage)
    {
        int p = (int)Math.Round(percentage);
        if (p < 0) p = 0;
        if (p > 100) p = 100;

        if (UsageBarColorBrushes.TryGetValue(p, out var found))
            return found;

        var interpColor = ColorInterpolation(_usageBarStartColor, _usageBarMiddleColor,_usageBarThreeForthColor ,_usageBarEndColor, p / 100.0);

        var newBrush = new SolidColorBrush(interpColor, 1);
        UsageBarColorBrushes[p] = newBrush;
        return newBrush;
    }
    
    /// <summary>
    /// The lookup runs through Dispatcher.UIThread.Invoke, which waits for the UI thread, so this
    /// may be called from other threads. Resources that are missing or not a SolidColorBrush give a
    /// white brush.
    /// </summary>
    public SolidColorBrush GetSolidColorBrush(string name)
    {
        object? resObj = null;
        Dispatcher.UIThread.Invoke(() =>
        {
            if (Application.Current == null || !Application.Current.TryFindResource(name, out resObj))
                resObj = SolidColorBrush.Parse("#FFFFFF");
        });

        return resObj switch
        {
            SolidColorBrush brush => brush,
            _ => SolidColorBrush.Parse("#FFFFFF")
        };
    }
    /// <summary>
    /// Math.Round uses banker's rounding, so 0 to 255 at 0.5 gives 127.5, which rounds to 128.
    /// </summary>
    private static byte LinearInterpolation(byte start, byte end, double percentage)
    {
        return (byte)Math.Round(start + percentage * (end - start));
    }
    
    private static Color ColorInterpolation(Color start, Color end, double percentage)
    {
        // Only negative fractions are clamped here; callers keep the fraction at or below 1 so
        // each channel stays within a byte.
        double p = percentage < 0 ? 0 : percentage;

        return Color.FromArgb(
            LinearInterpolation(start.A, end.A, p),
            LinearInterpolation(start.R, end.R, p),
            LinearInterpolation(start.G, end.G, p),
            LinearInterpolation(start.B, end.B, p));
    }

    /// <summary>
    /// Splits 0 to 1 into three segments: below 0.5 runs start to middle, below 0.75 runs middle to
    /// threeForth, and the rest runs threeForth to end, each rescaled to 0 to 1. For example 0.6
    /// becomes (0.6 - 0.5) * 4 = 0.4 between middle and threeForth.
    /// </summary>
    private static Color ColorInterpolation(
        Color start,
        Color middle,
        Color threeForth,
        Color end,
        double percentage)
    {
        return percentage switch
        {
            < 0.5 => ColorInterpolation(start, middle, percentage * 2.0),
            < 0.75 => ColorInterpolation(middle, threeForth, (percentage - 0.5) * 4.0),
            _ => ColorInterpolation(threeForth, end, (percentage - 0.75) * 4),
        };
    }
    private void ApplyPlatformSpecificStyles()
    {
        var app = Application.Current;
        if (app == null) return;
        // Steam Deck styles are appended to the application's styles only on that device.
        if (_steamworksService.IsSteamDeck)
        {
            var steamDeckStyleUri = new Uri("avares://OCCTCoreGui/Styles/SteamDeck/SteamDeckStyles.axaml");
            var steamDeckStyle = new StyleInclude(steamDeckStyleUri) { Source = steamDeckStyleUri };
            app.Styles.Add(steamDeckStyle);
        }
    }
}
