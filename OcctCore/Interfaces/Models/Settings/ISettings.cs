/*
 * Settings expose their values through one SettingsValues object.
 */
using OcctCore.Models.Settings;

namespace OcctCore.Interfaces.Models.Settings;

public interface ISettings
{
    SettingsValues Values { get; }
}
