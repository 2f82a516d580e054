using System;
using System.Collections.Generic;

namespace OcctCore.Models.Localization;

/// <summary>
///     Translations by key "Section|||Key". An unknown key gives a translation with an empty value.
/// </summary>
public class TranslationDictionary : Dictionary<string, Translation>
{
    public const string Separator = "|||";

    public new Translation this[string key]
    {
        get
        {
            if (TryGetValue(key, out var translation)) return translation;
            var parts = key.Split(Separator, 2, StringSplitOptions.None);
            return new Translation { Section = parts[0], Key = parts.Length > 1 ? parts[1] : key, Value = string.Empty };
        }
        set => base[key] = value;
    }
}
