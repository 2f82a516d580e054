/*
 * Feeds the splash screen a translated loading message, an upper-cased edition label, and the
 * theme's logos, splash image, logo height and collab flag. Each theme value is tracked with
 * WhenAnyValue, moved onto the main thread scheduler and exposed through an
 * ObservableAsPropertyHelper, so the bound view sees changes to those values.
 */
using System;
using System.Reactive.Linq;
using Avalonia.Media.Imaging;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.VersionUpdate;
using OcctCoreGui.Interfaces.Services.Theme;
using OcctCoreGui.Interfaces.ViewModels.Splash;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Splash;

public class SplashScreenViewModel : ViewModelBase, ISplashScreenViewModel
{
    private readonly IThemeService _themeService;
    private string _message;
    public string Message { get => _message; set => this.RaiseAndSetIfChanged(ref _message, value); }

    private readonly ObservableAsPropertyHelper<Bitmap> _occtLogo;
    public Bitmap OcctLogo => _occtLogo!.Value;

    private readonly ObservableAsPropertyHelper<Bitmap> _collabLogo;
    public Bitmap CollabLogo => _collabLogo!.Value;

    private readonly ObservableAsPropertyHelper<bool> _isCollab;
    public bool IsCollab => _isCollab!.Value;

    private readonly ObservableAsPropertyHelper<Bitmap> _splashImage;
    public Bitmap SplashImage => _splashImage!.Value;

    private readonly ObservableAsPropertyHelper<double> _logoHeight;
    public double LogoHeight => _logoHeight!.Value;
        
    public string EditionStr { get; }

    public SplashScreenViewModel(ITranslator translator, IThemeService themeService)
        : base(translator)
    {
        _themeService = themeService;
        // The initial text comes from the language table by key. The setter raises change
        // notifications, so the view follows any later assignment.
        Message = _translator.Language["SplashScreen|||Loading"].Value;
        // Community and any unlisted edition both show as Personal. The label is then upper-cased
        // invariantly, so CommandLine gives "COMMAND LINE EDITION".
        var editionStr = VersionHelper.Edition switch
        {
            OcctEdition.Personal => "Personal",
            OcctEdition.Pro => "Pro",
            OcctEdition.Enterprise => "Enterprise",
            OcctEdition.CommandLine => "Command line",
            OcctEdition.Community => "Personal",
            OcctEdition.Diagnostic => "Diagnostic",
            _ => "Personal"
        };
        EditionStr = $"{editionStr} Edition".ToUpperInvariant();

        // ObserveOn delivers each value on the main thread scheduler before it becomes IsCollab,
        // which keeps binding updates on the UI thread. The four properties below follow the same
        // pattern.
        _isCollab = this
            .WhenAnyValue(x => x._themeService.IsCollab)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .ToProperty(this, x => x.IsCollab);

        _occtLogo = this
                .WhenAnyValue(x => x._themeService.OcctLogo)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .ToProperty(this, x => x.OcctLogo);

        _collabLogo = this
                .WhenAnyValue(x => x._themeService.CollabLogo)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .ToProperty(this, x => x.CollabLogo);

        _splashImage = this
                .WhenAnyValue(x => x._themeService.SplashImage)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .ToProperty(this, x => x.SplashImage);

        // SplashLogoHeight is cast to double to match the double-typed LogoHeight property.
        _logoHeight = this
                .WhenAnyValue(x => x._themeService.SplashLogoHeight)
                .Select(x => (double)x)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .ToProperty(this, x => x.LogoHeight);
    }
}
