/*
 * Loads English from an embedded .lang resource at construction, with no fallback, and makes it
 * the active language. Load turns JSON into a Language and runs its Init, passing an optional
 * English language to fill gaps.
 */
using System.IO;
using Newtonsoft.Json;
using OcctCore.Interfaces.Models.Localization;
using ReactiveUI;

namespace OcctCore.Models.Localization;

/// <summary>
///     Holds the active language. English, the only language shipped, is built into the library.
/// </summary>
public class Translator : ReactiveObject, ITranslator
{
    private ILanguage _language;

    public ILanguage English { get; }

    public ILanguage Language
    {
        get => _language;
        set
        {
            this.RaiseAndSetIfChanged(ref _language, value);
            // LanguageName is derived from the language, so its change must be raised by hand.
            this.RaisePropertyChanged(nameof(LanguageName));
        }
    }

    public string LanguageName => _language.Name;

    public Translator()
    {
        // If the resource is missing, the stream is null and the StreamReader constructor throws.
        using var stream = typeof(Translator).Assembly.GetManifestResourceStream("OcctCore.Resources.Languages.English.lang")!;
        English = Load(new StreamReader(stream).ReadToEnd(), null);
        _language = English;
    }

    public static Language Load(string json, ILanguage english)
    {
        var language = JsonConvert.DeserializeObject<Language>(json);
        language.Init(language.Translations, english);
        return language;
    }
}
