/*
 * The selectable visual skins, one of which the settings store.
 */
namespace OcctCore.Models.Settings;

public enum SkinEnum
{
    Default,
    OCCT,
    DDR,
    Elmetec,
    BelraNia,
    Mono,
    Elnevio,
    ZenviLor,
    Intel
}
