/*
 * Stands in for a language at design time; its properties are filled only through their setters,
 * and its indexer falls back to the key itself when a translation has no text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Localization;

namespace OcctCoreGui.Mocks.Models.Localization
{
	/// <summary>
	/// Mock version for the Language model.
	/// </summary>
    public class LanguageMock : ILanguage
    {
	    /// <inheritdoc />
        public string Name { get; set; }

	    /// <inheritdoc />
        public ObservableCollection<string> Codes { get; set; }
	
	    /// <inheritdoc />
        public TranslationDictionary Translations { get; set; }

		/// <inheritdoc />
		public Translation this[string key]
		{
			// Keeps the view readable when a text is missing by showing the raw key rather than a
			// blank.
			get
			{
                // What happens when the key is absent depends on TranslationDictionary's own
                // indexer.
                var result = Translations[key];
                
                // A translation with an empty or null value is treated as missing.
                if(!string.IsNullOrEmpty(result.Value))
					return result;

				// The key fills Section, Key and Value, so a lookup of "Start" with no text shows
				// "Start".
				return new Translation
				{
					Section = key,
					Key = key,
					Value = key,
				};
            }
		}

		/// <inheritdoc />
        public string ShortLanguageCode { get; set; }
        
        /// <inheritdoc />
        public FormattedTranslations FormattedTranslations { get; set; }
        
        /// <inheritdoc />
        public void Init(Dictionary<string, Translation> translations, ILanguage englishLanguage)
        {
	        
        }
    }
}
