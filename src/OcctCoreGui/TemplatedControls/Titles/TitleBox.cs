using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;

namespace OcctCoreGui.TemplatedControls.Titles;

/// <summary>
///     Display a title and text.
/// </summary>
public class TitleBox : TemplatedControl
{
    #region Fields

    private string _title;
    private string _value;

    #endregion

    #region Properties

    /// <summary>
    ///     Name of the control.
    ///     Reflects the localization key.
    /// </summary>
    public string Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }

    /// <summary>
    ///     The value to be displayed showcased in the control.
    /// </summary>
    public string Value
    {
        get => _value;
        set => SetAndRaise(ValueProperty, ref _value, value);
    }

    #endregion

    #region Constructor
    #endregion

    #region Property Definitions

    /// <summary>
    ///     Title of the control.
    /// </summary>
    public static readonly DirectProperty<TitleBox, string> TitleProperty =
        AvaloniaProperty.RegisterDirect<TitleBox, string>(
            nameof(Title),
            o => o.Title,
            (o, v) => o.Title = v);

    /// <summary>
    ///     Content to display.
    /// </summary>
    public static readonly DirectProperty<TitleBox, string> ValueProperty =
        AvaloniaProperty.RegisterDirect<TitleBox, string>(
            nameof(Value),
            o => o.Value,
            (o, v) => o.Value = v);

    #endregion
}
