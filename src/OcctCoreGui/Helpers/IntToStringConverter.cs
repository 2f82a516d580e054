/*
 * Shows a bound value as text and parses edited text back to an int, using -1 when the text is not
 * a number.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using OcctCore.Models.Monitoring;

namespace OcctCoreGui.Helpers
{
    /// <summary>
    /// Converts int values to string and vice-versa
    /// </summary>
    public class IntToStringConverter : IValueConverter
    {
        /// <inheritdoc />
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // A null value stays null instead of becoming an empty string.
            return value?.ToString();
        }

        /// <inheritdoc />
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The text is parsed with the current culture's integer rules; null or empty text also
            // fails here.
            if (!int.TryParse((string?)value, out int result))
            {
                // For example "abc" or "" both write -1 back to the source.
                return -1;
            }

            // For example "42" writes back the integer 42.
            return result;
        }
    }
}
