/*
 * Base view model that keeps Language in step with the translator's current language and owns a
 * CompositeDisposable. Subclasses add their subscriptions to that CompositeDisposable so that
 * Dispose tears them down together with the language binding.
 */
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Localization;
using OcctCoreGui.Interfaces.ViewModels;
using ReactiveUI;
using ReactiveUI.Validation.Helpers;
using Splat;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace OcctCoreGui.ViewModels
{
    public class ViewModelBase
        : ReactiveValidationObject, IViewModelBase
    {
        protected readonly ITranslator _translator;

        private ILanguage _language;
        public ILanguage Language
        {
            get => _language;
            // The setter is private, so only the binding in the constructor changes Language.
            private set => this.RaiseAndSetIfChanged(ref _language, value);
        }

        protected CompositeDisposable Disposables { get; } = new();

        public ViewModelBase(ITranslator translator)
        {
            _translator = translator;

            // ObserveOn defers even the first emission, so without this seed Language would be
            // null while subclass constructors subscribe to it.
            _language = _translator.English;

            _translator
                .WhenAnyValue(x => x.Language)
                .ObserveOn(RxApp.MainThreadScheduler)
                .BindTo(this, x => x.Language)
                .DisposeWith(Disposables);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subscriptions are released only on an explicit Dispose, not from a finalizer; then the
        /// base class runs its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Disposables?.Dispose();

            base.Dispose(disposing);
        }
    }
}
