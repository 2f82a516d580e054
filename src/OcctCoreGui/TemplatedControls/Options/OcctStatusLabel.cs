/*
 * Declares a templated label that shows a title and a string value, with an optional Material icon
 * switched on by HasIcon. All four properties are direct properties stored in private fields.
 * SetAndRaise raises change notifications only when a value differs, which lets the template's
 * bindings update. Value is a plain string, so any formatting has to happen before it is assigned.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Material.Icons;

namespace OcctCoreGui.TemplatedControls.Options;

public class OcctStatusLabel : TemplatedControl
{
    public static readonly DirectProperty<OcctStatusLabel, string?> TitleProperty = AvaloniaProperty.RegisterDirect<OcctStatusLabel, string?>(
        nameof(Title),
        o => o.Title,
        (o, v) => o.Title = v);
    
    public static readonly DirectProperty<OcctStatusLabel, bool> HasIconProperty = AvaloniaProperty.RegisterDirect<OcctStatusLabel, bool>(
        nameof(HasIcon),
        o => o.HasIcon,
        (o, v) => o.HasIcon = v);
    
    public static readonly DirectProperty<OcctStatusLabel, MaterialIconKind> IconKindProperty = AvaloniaProperty.RegisterDirect<OcctStatusLabel, MaterialIconKind>(
        nameof(IconKind),
        o => o.IconKind,
        (o, v) => o.IconKind = v);
    
    public static readonly DirectProperty<OcctStatusLabel, string?> ValueProperty = AvaloniaProperty.RegisterDirect<OcctStatusLabel, string?>(
        nameof(Value),
        o => o.Value,
        (o, v) => o.Value = v);

    private string? _title;

    public string? Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }

    /// <summary>
    /// HasIcon starts false and is independent of IconKind, so setting IconKind alone does not turn
    /// the icon on.
    /// </summary>
    private bool _hasIcon;

    public bool HasIcon
    {
        get => _hasIcon;
        set => SetAndRaise(HasIconProperty, ref _hasIcon, value);
    }

    private MaterialIconKind _iconKind;

    public MaterialIconKind IconKind
    {
        get => _iconKind;
        set => SetAndRaise(IconKindProperty, ref _iconKind, value);
    }

    private string? _value;

    public string? Value
    {
        get => _value;
        set => SetAndRaise(ValueProperty, ref _value, value);
    }
}
