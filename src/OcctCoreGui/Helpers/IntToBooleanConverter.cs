/*
 * Compares a bound value against the binding parameter so that each control in a group is checked
 * only when the value matches its parameter, and writes that parameter back when the control
 * becomes checked.
 */
using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace OcctCoreGui.Helpers
{
	/// <summary>
	/// Converts int values to bool and vice-versa
	/// </summary>
    public class IntToBooleanConverter : IValueConverter
    {
		/// <inheritdoc />
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Gives true only when the value equals the parameter; a null value gives null rather
            // than false.
            return value?.Equals(parameter);
        }

        /// <inheritdoc />
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Unchecking writes nothing: DoNothing leaves the source as it is, so only the newly
            // checked control sets the value.
            return value != null && value.Equals(true) ? parameter : BindingOperations.DoNothing;
        }
    }
}
