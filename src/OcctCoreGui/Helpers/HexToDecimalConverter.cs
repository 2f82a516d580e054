using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace OcctCoreGui.Helpers
{
    /// <summary>
    /// Converts between hexadecimal strings and decimal values.
    /// </summary>
    public class HexToDecimalConverter : IValueConverter
    {
        /// <inheritdoc />
        /// <summary>
        /// Actually returns a .ToString("X") Hexadecimal Hex for a given value.
        /// </summary>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is int intValue)
            {
                return intValue.ToString("X");
            }

            if (value is decimal decimalValue)
            {
                return decimal.ToInt32(decimalValue).ToString("X");
            }

            return value?.ToString();
        }

        /// <inheritdoc />
        /// <summary>
        /// Parses a hexadecimal string into a decimal value.
        /// </summary>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is decimal decimalValue)
                return decimalValue;

            if (value is not string hexString || string.IsNullOrWhiteSpace(hexString))
                return BindingOperations.DoNothing;

            hexString = hexString.Trim();
            if (hexString.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                hexString = hexString[2..];
            }

            if (int.TryParse(hexString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var result))
                return System.Convert.ToDecimal(result);

            return BindingOperations.DoNothing;
        }
    }
}
