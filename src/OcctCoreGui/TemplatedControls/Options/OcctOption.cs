/*
 * Defines a templated option row whose appearance comes entirely from its control template. It
 * exposes a title, an optional title width, a Material icon, tooltip content and body content as
 * direct properties, and title vertical alignment and margin as styled properties. Each direct
 * property keeps its value in a private field, and its setter uses SetAndRaise, which raises a
 * change notification only when the new value differs, so template bindings refresh on real
 * changes. The styled properties live in Avalonia's value store, so styles and themes can supply
 * them, and unset ones fall back to their registered defaults.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Metadata;
using Material.Icons;

namespace OcctCoreGui.TemplatedControls.Options;

public class OcctOption : TemplatedControl
{
    /// <summary>
    /// Null is the initial value, since the backing field is a nullable int with no initializer.
    /// </summary>
    public static readonly DirectProperty<OcctOption, int?> TitleWidthProperty = AvaloniaProperty.RegisterDirect<OcctOption, int?>(
        nameof(TitleWidth),
        o => o.TitleWidth,
        (o, v) => o.TitleWidth = v);

    public static readonly DirectProperty<OcctOption, string?> TitleProperty = AvaloniaProperty.RegisterDirect<OcctOption, string?>(
        nameof(Title),
        o => o.Title,
        (o, v) => o.Title = v);

    public static readonly DirectProperty<OcctOption, MaterialIconKind> IconKindProperty = AvaloniaProperty.RegisterDirect<OcctOption, MaterialIconKind>(
        nameof(IconKind),
        o => o.IconKind,
        (o, v) => o.IconKind = v);

    public static readonly DirectProperty<OcctOption, object?> ToolTipContentProperty = AvaloniaProperty.RegisterDirect<OcctOption, object?>(
        nameof(ToolTipContent),
        o => o.ToolTipContent,
        (o, v) => o.ToolTipContent = v);

    public static readonly DirectProperty<OcctOption, object?> ContentProperty = AvaloniaProperty.RegisterDirect<OcctOption, object?>(
        nameof(Content),
        o => o.Content,
        (o, v) => o.Content = v);

    /// <summary>
    /// Unless a style or setter says otherwise, the title is centred vertically.
    /// </summary>
    public static readonly StyledProperty<VerticalAlignment> TitleVerticalAlignmentProperty = AvaloniaProperty.Register<OcctOption, VerticalAlignment>(
        nameof(TitleVerticalAlignment),
        defaultValue: VerticalAlignment.Center);

    /// <summary>
    /// Zero on all four sides unless a style or setter gives another margin.
    /// </summary>
    public static readonly StyledProperty<Thickness> TitleMarginProperty = AvaloniaProperty.Register<OcctOption, Thickness>(
        nameof(TitleMargin),
        defaultValue: new Thickness(0));

    private int? _titleWidth;

    public int? TitleWidth
    {
        get => _titleWidth;
        set => SetAndRaise(TitleWidthProperty, ref _titleWidth, value);
    }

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

    private object? _toolTipContent;

    public object? ToolTipContent
    {
        get => _toolTipContent;
        set => SetAndRaise(ToolTipContentProperty, ref _toolTipContent, value);
    }

    private object? _content;

    /// <summary>
    /// Marks Content as the target for child elements written inside the control in XAML, so no
    /// explicit Content attribute is needed.
    /// </summary>
    [Content]
    public object? Content
    {
        get => _content;
        set => SetAndRaise(ContentProperty, ref _content, value);
    }

    public VerticalAlignment TitleVerticalAlignment
    {
        get => GetValue(TitleVerticalAlignmentProperty);
        set => SetValue(TitleVerticalAlignmentProperty, value);
    }

    public Thickness TitleMargin
    {
        get => GetValue(TitleMarginProperty);
        set => SetValue(TitleMarginProperty, value);
    }
}
