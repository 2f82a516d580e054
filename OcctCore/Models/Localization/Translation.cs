/*
 * A translation entry whose section, key and value each raise a change notification only when they
 * are set to a different value, so subscribers hear of real changes only.
 */
using Newtonsoft.Json;
using ReactiveUI;

namespace OcctCore.Models.Localization;

[JsonObject] // ReactiveObject is a DataContract: serialize the public properties
public class Translation : ReactiveObject
{
    private string _section;
    private string _key;
    private string _value;

    public string Section
    {
        get => _section;
        set => this.RaiseAndSetIfChanged(ref _section, value);
    }

    public string Key
    {
        get => _key;
        set => this.RaiseAndSetIfChanged(ref _key, value);
    }

    public string Value
    {
        get => _value;
        set => this.RaiseAndSetIfChanged(ref _value, value);
    }
}
