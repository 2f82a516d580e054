using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace OcctCoreGui.Helpers
{
    /// <summary>
    /// Helps with the binding of radio buttons doing an automatic conversion
    /// between bool-based radios and the enum. 
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // True when the bound enum equals this radio's parameter; a null value yields null.
            return value?.Equals(parameter);
        }

        /// <inheritdoc />
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Only a checked radio writes its parameter back; unchecking returns DoNothing so it
            // does not overwrite the value set by the newly checked radio.
            return value != null && value.Equals(true) ?  parameter : BindingOperations.DoNothing;
        }
    }
}
