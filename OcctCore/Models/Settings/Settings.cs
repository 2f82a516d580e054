/*
 * Loads SettingsValues from a JSON file and falls back to defaults when the file is absent or
 * holds null. It then adds missing states and subscribes to the change notices of the values and
 * of each state, so any change rewrites the whole file.
 */
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json;
using OcctCore.Interfaces.Models.Settings;

namespace OcctCore.Models.Settings;

/// <summary>
///     Settings kept in a JSON file, saved whenever a value changes.
/// </summary>
public class Settings : ISettings
{
    private static readonly JsonSerializerSettings JsonSettings = new()
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        Formatting = Formatting.Indented
    };

    private readonly string _file;

    public SettingsValues Values { get; }

    public Settings(string file)
    {
        _file = file;
        Values = File.Exists(file)
            ? JsonConvert.DeserializeObject<SettingsValues>(File.ReadAllText(file), JsonSettings) ?? new SettingsValues()
            : new SettingsValues();
        Values.AddMissingStates();

        Values.PropertyChanged += OnChanged;
        // Only states present at this point are watched, so a state added later does not trigger a
        // save.
        foreach (var state in Values.SensorClassStates) state.PropertyChanged += OnChanged;
        foreach (var state in Values.DeviceTypeStates) state.PropertyChanged += OnChanged;
    }

    private void OnChanged(object sender, PropertyChangedEventArgs e) => Save();

    public void Save()
    {
        // The static serializer settings serve as the lock, so saves from every Settings instance
        // in the process are serialised.
        lock (JsonSettings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file))!);
            File.WriteAllText(_file, JsonConvert.SerializeObject(Values, JsonSettings));
        }
    }
}
