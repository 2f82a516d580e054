/*
 * Describes a loaded language: its name, codes, short code and translations with an indexer, the
 * count-format texts, and Init, which builds the translations with an English fallback.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using OcctCore.Models.Localization;

namespace OcctCore.Interfaces.Models.Localization;

public interface ILanguage
{
    string Name { get; set; }
    ObservableCollection<string> Codes { get; set; }
    TranslationDictionary Translations { get; set; }
    Translation this[string key] { get; }
    string ShortLanguageCode { get; set; }
    FormattedTranslations FormattedTranslations { get; set; }
    void Init(Dictionary<string, Translation> translations, ILanguage englishLanguage);
}
