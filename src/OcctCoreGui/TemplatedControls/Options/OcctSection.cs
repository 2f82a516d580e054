/*
 * Declares a templated section container with body content, optional title content, a tooltip,
 * title text, an icon toggle, an icon kind from the app's own icon set and a sub-section flag.
 * Every property is a direct property backed by a private field. Each setter uses SetAndRaise, so
 * a change notification, and any template binding that depends on it, fires only when the value
 * actually changes. The class holds no logic of its own; the control template decides how these
 * values are laid out.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Metadata;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.TemplatedControls.Options;

public class OcctSection : TemplatedControl
{
    public static readonly DirectProperty<OcctSection, object?> ContentProperty = AvaloniaProperty.RegisterDirect<OcctSection, object?>(
        nameof(Content),
        o => o.Content,
        (o, v) => o.Content = v);

    public static readonly DirectProperty<OcctSection, object?> TitleContentProperty = AvaloniaProperty.RegisterDirect<OcctSection, object?>(
        nameof(TitleContent),
        o => o.TitleContent,
        (o, v) => o.TitleContent = v);

    public static readonly DirectProperty<OcctSection, object?> ToolTipContentProperty = AvaloniaProperty.RegisterDirect<OcctSection, object?>(
        nameof(ToolTipContent),
        o => o.ToolTipContent,
        (o, v) => o.ToolTipContent = v);

    public static readonly DirectProperty<OcctSection, string?> TitleProperty = AvaloniaProperty.RegisterDirect<OcctSection, string?>(
        nameof(Title),
        o => o.Title,
        (o, v) => o.Title = v);

    public static readonly DirectProperty<OcctSection, bool> ShowIconProperty = AvaloniaProperty.RegisterDirect<OcctSection, bool>(
        nameof(ShowIcon),
        o => o.ShowIcon,
        (o, v) => o.ShowIcon = v);
    
    /// <summary>
    /// Cpu is registered as the value the property system uses when the property is cleared. The
    /// backing field itself starts at default(OcctIconKind), and the getter returns that until
    /// something is assigned.
    /// </summary>
    public static readonly DirectProperty<OcctSection, OcctIconKind> OcctIconKindProperty = AvaloniaProperty.RegisterDirect<OcctSection, OcctIconKind>(
        nameof(OcctIconKind),
        o => o.OcctIconKind,
        (o, v) => o.OcctIconKind = v,
        OcctIconKind.Cpu);

    public static readonly DirectProperty<OcctSection, bool> IsSubSectionProperty = AvaloniaProperty.RegisterDirect<OcctSection, bool>(
        nameof(IsSubSection),
        o => o.IsSubSection,
        (o, v) => o.IsSubSection = v);
    
    private object? _content;

    /// <summary>
    /// Child elements declared inside the section in XAML are assigned to Content.
    /// </summary>
    [Content]
    public object? Content
    {
        get => _content;
        set => SetAndRaise(ContentProperty, ref _content, value);
    }
    
    private object? _titleContent;

    public object? TitleContent
    {
        get => _titleContent;
        set => SetAndRaise(TitleContentProperty, ref _titleContent, value);
    }
    
    private object? _toolTipContent;

    public object? ToolTipContent
    {
        get => _toolTipContent;
        set => SetAndRaise(ToolTipContentProperty, ref _toolTipContent, value);
    }
    
    private string? _title;

    public string? Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }

    /// <summary>
    /// The explicit false matches the bool default, so the icon flag starts off.
    /// </summary>
    private bool _showIcon = false;

    public bool ShowIcon
    {
        get => _showIcon;
        set => SetAndRaise(ShowIconProperty, ref _showIcon, value);
    }
    
    private OcctIconKind _occtIconKind;

    public OcctIconKind OcctIconKind
    {
        get => _occtIconKind;
        set => SetAndRaise(OcctIconKindProperty, ref _occtIconKind, value);
    }

    private bool _isSubSection;

    public bool IsSubSection
    {
        get => _isSubSection;
        set => SetAndRaise(IsSubSectionProperty, ref _isSubSection, value);
    }
}
