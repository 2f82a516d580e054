/*
 * A language deserialized from JSON, whose Init rebuilds its translations. Each entry keeps its
 * own section and key or takes them from its dictionary key. English then fills in any key that is
 * missing or has an empty value, and the two count-format texts are picked out. The indexer falls
 * back to the key itself, so a missing translation shows its key rather than a blank.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using OcctCore.Interfaces.Models.Localization;

namespace OcctCore.Models.Localization;

/// <summary>
///     A language loaded from a .lang file (JSON).
/// </summary>
public class Language : ILanguage
{
    public string Name { get; set; }
    public ObservableCollection<string> Codes { get; set; } = new();
    public TranslationDictionary Translations { get; set; } = new();
    public string ShortLanguageCode { get; set; }
    public FormattedTranslations FormattedTranslations { get; set; }

    /// <summary>
    ///     The translation of the key, else the key itself.
    /// </summary>
    public Translation this[string key]
    {
        get
        {
            var result = Translations[key];
            // For example, an unknown "A|||B" returns a translation whose section, key and value
            // are all "A|||B".
            if (!string.IsNullOrEmpty(result.Value)) return result;
            return new Translation { Section = key, Key = key, Value = key };
        }
    }

    /// <summary>
    ///     Takes the translations, and fills the keys they lack from English.
    /// </summary>
    public void Init(Dictionary<string, Translation> translations, ILanguage englishLanguage)
    {
        var dictionary = new TranslationDictionary();
        foreach (var (key, translation) in translations)
        {
            // Looking up a key that is not yet present yields the section and key split at "|||";
            // these fill only null fields.
            var empty = dictionary[key];
            translation.Section ??= empty.Section;
            translation.Key ??= empty.Key;
            dictionary[key] = translation;
        }

        if (englishLanguage != null)
            foreach (var (key, translation) in englishLanguage.Translations)
                if (!dictionary.ContainsKey(key) || string.IsNullOrEmpty(dictionary[key].Value))
                    dictionary[key] = translation;

        Translations = dictionary;
        FormattedTranslations = new FormattedTranslations
        {
            ExecutionErrorsDetected = Translations["Execution|||ErrorsDetected"],
            WheaErrorsDetected = Translations["Execution|||WheaErrorsDetected"]
        };
    }
}
