/*
 * Exposes a translated error title and description plus the theme's logo bitmap as read-only
 * reactive properties for a startup error screen. Each text property watches the inherited
 * Language and, for every language, that language's entry for the given key. The text therefore
 * updates when the language changes and also when the current entry's value changes. The logo
 * follows the theme service.
 */
using Avalonia.Media.Imaging;
using OcctCore.Interfaces.Models.Localization;
using OcctCoreGui.Interfaces.Services.Theme;
using OcctCoreGui.Interfaces.ViewModels;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;

namespace OcctCoreGui.ViewModels
{
    public class StartupErrorViewModel : ViewModelBase, IStartupErrorViewModel
    {
        private readonly IThemeService _themeService;

        private ObservableAsPropertyHelper<string> _errorTitle;
        public string ErrorTitle => _errorTitle.Value;

        private ObservableAsPropertyHelper<string> _errorDesc;
        public string ErrorDesc => _errorDesc.Value;

        private ObservableAsPropertyHelper<Bitmap?> _occtLogo;
        public Bitmap? OcctLogo => _occtLogo.Value;

        public StartupErrorViewModel(
            ITranslator translator,
            string errorTitleKey,
            string errorDescriptionKey,
            IThemeService themeService)
            : base(translator)
        {
            _themeService = themeService;

            // Switch drops the subscription to the previous language's entry, so only the current
            // language can update the property.
            _errorTitle = this.WhenAnyValue(x => x.Language)
                .Select(language => language[errorTitleKey].WhenAnyValue(x => x.Value))
                .Switch()
                .ToProperty(this, x => x.ErrorTitle);

            _errorDesc = this.WhenAnyValue(x => x.Language)
                .Select(language => language[errorDescriptionKey].WhenAnyValue(x => x.Value))
                .Switch()
                .ToProperty(this, x => x.ErrorDesc);

            // ObserveOn raises the logo's change notifications on the main thread scheduler,
            // whatever thread the theme service updates from.
            _occtLogo = this.WhenAnyValue(x => x._themeService.OcctLogo)
                .ObserveOn(RxApp.MainThreadScheduler)
                .ToProperty(this, x => x.OcctLogo);
        }
    }
}
