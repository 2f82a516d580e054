/*
 * Turns a bound value into an opacity for one-way bindings: a true boolean gives full opacity and
 * anything else gives none.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace OcctCoreGui.Helpers
{
    /// <summary>
    /// Converts a boolean into an opacity double.
    /// </summary>
    public class BooleanVisibilityToOpacityConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object? value, Type targetType, object? param, CultureInfo culture)
        {
            // Null and any non-boolean value fall through here, so an unset binding renders the
            // element fully transparent.
            if (value is not bool boolValue)
                return 0;

            // Only the values 1 and 0 come out, with nothing in between.
            return boolValue
                ? 1
                : 0;
        }

        /// <inheritdoc />
        public object ConvertBack(object? value, Type targetType, object? param, CultureInfo culture)
        {
            // Opacity cannot be mapped back to a boolean, so this converter only suits one-way
            // bindings.
            throw new NotSupportedException();
        }
    }
}
