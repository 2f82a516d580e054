/*
 * Gives every mock view model a Language loaded from the embedded English language resource. The
 * constructor reads and deserializes that resource again for each mock instance. Dispose does
 * nothing.
 */
using Newtonsoft.Json;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Localization;
using OcctCoreGui.Mocks.Models.Localization;
using ReactiveUI;
using System;
using System.IO;

namespace OcctCoreGui.Mocks.ViewModels
{
    public class ViewModelBaseMock : ReactiveObject, IDisposable
    {
        public ILanguage Language { get; }

        public ViewModelBaseMock()
        {
            Language = GetLanguageFromFile("OcctCore.Resources.Languages.English.lang");
        }

        public void Dispose()
        {

        }

        private LanguageMock GetLanguageFromFile(string file)
        {
            // The resource is looked up in the assembly that contains Translator. If the resource
            // is absent, the null stream makes the StreamReader constructor throw.
            using var stream = typeof(Translator).Assembly.GetManifestResourceStream(file)!;
            var json = new StreamReader(stream).ReadToEnd();
            // Empty content returns null, which leaves Language null for this mock.
            if (string.IsNullOrEmpty(json)) return null;
            else
            {
                var deserialized = JsonConvert.DeserializeObject<LanguageMock>(json);
                // A null deserialization result falls back to an empty LanguageMock, so non-empty
                // content never leaves Language null.
                return deserialized is not null ? deserialized : new LanguageMock();
            }
        }


    }
}
