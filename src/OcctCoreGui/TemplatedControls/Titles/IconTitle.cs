using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Material.Icons;

namespace OcctCoreGui.TemplatedControls.Titles;

/// <summary>
///     Display a text and an icon.
/// </summary>
public class IconTitle : TemplatedControl
{
    #region Fields

    private MaterialIconKind _iconKind;
    private string _title;

    #endregion

    #region Properties

    /// <summary>
    ///     Icon to display.
    /// </summary>
    public MaterialIconKind IconKind
    {
        get => _iconKind;
        set => SetAndRaise(IconKindProperty, ref _iconKind, value);
    }

    /// <summary>
    ///     Text to display.
    /// </summary>
    public string Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }

    #endregion

    #region Constructor
    #endregion

    #region Property Definitions

    /// <summary>
    ///     Icon to display.
    /// </summary>
    public static readonly DirectProperty<IconTitle, MaterialIconKind> IconKindProperty =
        AvaloniaProperty.RegisterDirect<IconTitle, MaterialIconKind>(
            nameof(IconKind),
            o => o.IconKind,
            (o, v) => o.IconKind = v);

    /// <summary>
    ///     Text to display.
    /// </summary>
    public static readonly DirectProperty<IconTitle, string> TitleProperty =
        AvaloniaProperty.RegisterDirect<IconTitle, string>(
            nameof(Title),
            o => o.Title,
            (o, v) => o.Title = v);

    #endregion
}
