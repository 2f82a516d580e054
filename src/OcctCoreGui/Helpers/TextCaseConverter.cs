/*
 * Changes a string's case according to the binding's converter parameter; any input it cannot
 * handle produces an error binding notification.
 */
using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace OcctCoreGui.Helpers;

public class TextCaseConverter : IValueConverter
{
    public static readonly TextCaseConverter Instance = new();

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Requires a string value, a string parameter and a string-compatible target type; if any
        // of these fails, control falls to the error return.
        if (value is string text && parameter is string format && targetType.IsAssignableTo(typeof(string)))
            switch (format)
            {
                case "upper":
                // "SQL" is treated the same as "upper".
                case "SQL":
                    return text.ToUpper();
                case "lower":
                    return text.ToLower();
                case "title":
                    // Title casing always uses en-US rules with user overrides off, ignoring the
                    // culture argument.
                    var txtInfo = new CultureInfo("en-US", false).TextInfo;
                    return txtInfo.ToTitleCase(text);
            }

        // An unrecognised format name also ends here, reported as an InvalidCastException error.
        return new BindingNotification(new InvalidCastException(), BindingErrorType.Error);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
