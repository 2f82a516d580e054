/*
 * Declares a templated option with a title, a Material icon, an optional coloured square, a
 * tooltip, a mandatory flag and body content. Each property is a direct property in a private
 * field. SetAndRaise raises a change notification only when a value differs, so the control
 * template's bindings refresh on real changes. No logic ties the properties together; for example,
 * HasSquare and SquareBrush are set independently.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using Avalonia.Metadata;
using Material.Icons;

namespace OcctCoreGui.TemplatedControls.Options;

public class OcctVerticalOption : TemplatedControl
{
    public static readonly DirectProperty<OcctVerticalOption, string?> TitleProperty = AvaloniaProperty.RegisterDirect<OcctVerticalOption, string?>(
        nameof(Title),
        o => o.Title,
        (o, v) => o.Title = v);
    
    /// <summary>
    /// IconKind has no registered unset value, so it starts at default(MaterialIconKind).
    /// </summary>
    public static readonly DirectProperty<OcctVerticalOption, MaterialIconKind> IconKindProperty = AvaloniaProperty.RegisterDirect<OcctVerticalOption, MaterialIconKind>(
        nameof(IconKind),
        o => o.IconKind,
        (o, v) => o.IconKind = v);
    
    /// <summary>
    /// HasSquare starts false whether or not SquareBrush is set.
    /// </summary>
    public static readonly DirectProperty<OcctVerticalOption, bool> HasSquareProperty = AvaloniaProperty.RegisterDirect<OcctVerticalOption, bool>(
        nameof(HasSquare),
        o => o.HasSquare,
        (o, v) => o.HasSquare = v);

    /// <summary>
    /// Typed as the Brush base class rather than IBrush, so only Brush-derived instances can be
    /// assigned.
    /// </summary>
    public static readonly DirectProperty<OcctVerticalOption, Brush?> SquareBrushProperty = AvaloniaProperty.RegisterDirect<OcctVerticalOption, Brush?>(
        nameof(SquareBrush),
        o => o.SquareBrush,
        (o, v) => o.SquareBrush = v);
    
    public static readonly DirectProperty<OcctVerticalOption, object?> ToolTipContentProperty = AvaloniaProperty.RegisterDirect<OcctVerticalOption, object?>(
        nameof(ToolTipContent),
        o => o.ToolTipContent,
        (o, v) => o.ToolTipContent = v);

    /// <summary>
    /// Starts false; this class only stores and exposes the value.
    /// </summary>
    public static readonly DirectProperty<OcctVerticalOption, bool> IsMandatoryProperty = AvaloniaProperty.RegisterDirect<OcctVerticalOption, bool>(
        nameof(IsMandatory),
        o => o.IsMandatory,
        (o, v) => o.IsMandatory = v);

    public static readonly DirectProperty<OcctVerticalOption, object?> ContentProperty = AvaloniaProperty.RegisterDirect<OcctVerticalOption, object?>(
        nameof(Content),
        o => o.Content,
        (o, v) => o.Content = v);

    private string? _title;

    public string? Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }

    private MaterialIconKind _iconKind;

    public MaterialIconKind IconKind
    {
        get => _iconKind;
        set => SetAndRaise(IconKindProperty, ref _iconKind, value);
    }

    private bool _hasSquare;

    public bool HasSquare
    {
        get => _hasSquare;
        set => SetAndRaise(HasSquareProperty, ref _hasSquare, value);
    }

    private Brush? _squareBrush;

    public Brush? SquareBrush
    {
        get => _squareBrush;
        set => SetAndRaise(SquareBrushProperty, ref _squareBrush, value);
    }

    private object? _toolTipContent;

    public object? ToolTipContent
    {
        get => _toolTipContent;
        set => SetAndRaise(ToolTipContentProperty, ref _toolTipContent, value);
    }

    private bool _isMandatory;

    public bool IsMandatory
    {
        get => _isMandatory;
        set => SetAndRaise(IsMandatoryProperty, ref _isMandatory, value);
    }

    private object? _content;

    /// <summary>
    /// Child elements written inside the control in XAML are assigned to Content.
    /// </summary>
    [Content]
    public object? Content
    {
        get => _content;
        set => SetAndRaise(ContentProperty, ref _content, value);
    }
}
