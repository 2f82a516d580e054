/*
 * Passes a TimeSpan straight to the core library's time formatter, so the GUI formats durations
 * the same way as the core.
 */
using System;
namespace OcctCoreGui.Translations.Formatters;

public static class TimeFormatter
{
    public static string Format(TimeSpan time) => OcctCore.Helpers.Formatters.TimeFormatter(time);
}
