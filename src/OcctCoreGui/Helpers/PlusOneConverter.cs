/*
 * Binding converter that shows an int one higher than its source and subtracts one back. For
 * example, index 0 is displayed as 1.
 */
using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace OcctCoreGui.Helpers;

public class PlusOneConverter : IValueConverter
{
    /// <summary>
    /// For a value that is not an int, returns DoNothing instead of failing the binding.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is int intValue ? intValue + 1 : BindingOperations.DoNothing;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is int intValue ? intValue - 1 : BindingOperations.DoNothing;
}
