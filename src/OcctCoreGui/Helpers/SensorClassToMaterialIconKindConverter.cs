/*
 * Chooses a Material icon for each sensor class in one-way display bindings, using a question mark
 * for anything it cannot classify.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Material.Icons;
using OcctCore.Models.Monitoring;

namespace OcctCoreGui.Helpers
{
    /// <summary>
    /// Maps a <see cref="SensorClass"/>
    /// to a <see cref="MaterialIconKind"/> so it can be displayed.
    /// </summary>
    public class SensorClassToMaterialIconKindConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object? value, Type targetType, object? param, CultureInfo culture)
        {
            // Null and values of any other type get the question mark instead of an exception.
            if (value is not SensorClass sensorClass)
                return MaterialIconKind.QuestionMark;

            // Eight sensor classes have their own icon, for example Temperature shows a
            // thermometer and Throughput shows vertical swap arrows; any other enum value falls to
            // the question mark.
            return sensorClass switch
            {
                SensorClass.Usage => MaterialIconKind.Brain,
                SensorClass.Temperature => MaterialIconKind.Thermometer,
                SensorClass.Fan => MaterialIconKind.Fan,
                SensorClass.Voltage => MaterialIconKind.Flash,
                SensorClass.Power => MaterialIconKind.Power,
                SensorClass.Clock => MaterialIconKind.Clock,
                SensorClass.Data => MaterialIconKind.Database,
                SensorClass.Throughput => MaterialIconKind.SwapVertical,
                _ => MaterialIconKind.QuestionMark,
            };
        }

        /// <inheritdoc />
        public object ConvertBack(object? value, Type targetType, object? param, CultureInfo culture)
        {
            // Icons cannot be turned back into a sensor class, so bindings must be one-way.
            throw new NotSupportedException();
        }
    }
}
