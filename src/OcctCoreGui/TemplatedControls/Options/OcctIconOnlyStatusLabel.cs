using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using Material.Icons;

namespace OcctCoreGui.TemplatedControls.Options;

public class OcctIconOnlyStatusLabel : TemplatedControl
{
    #region Fields

    private string _title;
    private MaterialIconKind _iconKind;
    private IBrush _iconBrush;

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
    ///     Icon kind.
    /// </summary>
    public MaterialIconKind IconKind
    {
        get => _iconKind;
        set => SetAndRaise(IconKindProperty, ref _iconKind, value);
    }

    /// <summary>
    ///     Icon color.
    /// </summary>
    public IBrush IconBrush
    {
        get => _iconBrush;
        set => SetAndRaise(IconBrushProperty, ref _iconBrush, value);
    }

    #endregion

    #region Constructor
    #endregion

    #region Property Definitions

    public static readonly DirectProperty<OcctIconOnlyStatusLabel, string> TitleProperty =
        AvaloniaProperty.RegisterDirect<OcctIconOnlyStatusLabel, string>(
            nameof(Title),
            o => o.Title,
            (o, v) => o.Title = v);

    public static readonly DirectProperty<OcctIconOnlyStatusLabel, MaterialIconKind> IconKindProperty =
        AvaloniaProperty.RegisterDirect<OcctIconOnlyStatusLabel, MaterialIconKind>(
            nameof(IconKind),
            o => o.IconKind,
            (o, v) => o.IconKind = v);
    
    public static readonly DirectProperty<OcctIconOnlyStatusLabel, IBrush> IconBrushProperty =
        AvaloniaProperty.RegisterDirect<OcctIconOnlyStatusLabel, IBrush>(
            nameof(IconBrush),
            o => o.IconBrush,
            (o, v) => o.IconBrush = v);

    #endregion
}
