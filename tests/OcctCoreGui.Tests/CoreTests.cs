using OcctCore.Models.Localization;
using OcctCore.Models.Monitoring;
using OcctCore.Models.Settings;
using Xunit;

namespace OcctCoreGui.Tests;

public class CoreTests
{
    [Fact]
    public void Translator_FallsBackToTheKey()
    {
        var language = new Translator().Language;

        Assert.Equal("Loading...", language["SplashScreen|||Loading"].Value);
        Assert.Equal("Nothing|||Here", language["Nothing|||Here"].Value);
        Assert.Equal(string.Empty, language.Translations["Nothing|||Here"].Value);
    }

    [Fact]
    public void Language_FillsItsGapsFromEnglish()
    {
        var english = new Translator().English;
        var french = Translator.Load(
            """{ "Name": "Français", "Translations": { "SplashScreen|||Loading": { "Value": "Chargement..." } } }""",
            english);

        Assert.Equal("Chargement...", french["SplashScreen|||Loading"].Value);
        Assert.Equal("CPU", french["TestNames|||Cpu"].Value);
        Assert.Equal("{0} error(s) detected", french.FormattedTranslations.ExecutionErrorsDetected.Value);
    }

    [Fact]
    public void Settings_SurviveAReload()
    {
        var file = Path.Combine(Path.GetTempPath(), $"occt-settings-{Guid.NewGuid()}.json");
        try
        {
            var settings = new Settings(file);
            Assert.All(settings.Values.SensorClassStates, s => Assert.True(s.IsEnabled));
            settings.Values.Skin = SkinEnum.Mono;
            settings.Values.SensorClassStates.First(s => s.SensorClass == SensorClass.Fan).IsEnabled = false;

            var reloaded = new Settings(file).Values;

            Assert.Equal(SkinEnum.Mono, reloaded.Skin);
            Assert.False(reloaded.SensorClassStates.Single(s => s.SensorClass == SensorClass.Fan).IsEnabled);
            Assert.Equal(Enum.GetValues<SensorClass>().Length, reloaded.SensorClassStates.Count);
        }
        finally
        {
            File.Delete(file);
        }
    }
}
