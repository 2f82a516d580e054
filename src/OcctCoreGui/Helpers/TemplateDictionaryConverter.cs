using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia.Controls.Templates;
using Avalonia.Data.Converters;

namespace OcctCoreGui.Helpers;

/// <summary>
///     A dictionary for templates. Normally you just use a StyleInclude for this
///     but Avalonia has a bug where it ignores overridden resources in LightTheme and
///     DarkTheme classes. Hence, this comes in as a converter which IS aware of them.
/// </summary>
public class TemplateDictionaryConverter : Dictionary<string, IDataTemplate>, IValueConverter
{
    /// <summary>
    /// Int keys are looked up by their string form, e.g. 3 finds the entry "3". A missing key
    /// throws from the indexer, and other value types give null.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value switch
        {
            string strValue => this[strValue],
            int dictEntryValue => this[dictEntryValue.ToString()],
            _ => null
        };

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
