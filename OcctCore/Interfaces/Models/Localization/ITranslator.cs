/*
 * Exposes the English and active languages, and their name, with change notification.
 */
using System.ComponentModel;

namespace OcctCore.Interfaces.Models.Localization;

public interface ITranslator : INotifyPropertyChanged
{
    ILanguage English { get; }
    ILanguage Language { get; }
    string LanguageName { get; }
}
