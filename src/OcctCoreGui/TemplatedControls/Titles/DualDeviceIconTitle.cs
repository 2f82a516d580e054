using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.TemplatedControls.Titles;

/// <summary>
///     Display a text and two icons.
/// </summary>
public class DualDeviceIconTitle : TemplatedControl
{
    #region Fields

    private OcctIconKind _iconKind;
    private OcctIconKind _icon2Kind;
    private string _title;
    private Thickness _margin;

    #endregion

    #region Properties

    /// <summary>
    ///     Icon to display.
    /// </summary>
    public OcctIconKind IconKind
    {
        get => _iconKind;
        set => SetAndRaise(IconKindProperty, ref _iconKind, value);
    }

    /// <summary>
    ///     Icon 2 to display.
    /// </summary>
    public OcctIconKind Icon2Kind
    {
        get => _icon2Kind;
        set => SetAndRaise(Icon2KindProperty, ref _icon2Kind, value);
    }

    /// <summary>
    ///     Text to display.
    /// </summary>
    public string Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }

    /// <summary>
    ///     Default margin used for the control.
    /// </summary>
    public Thickness Margin
    {
        get => _margin;
        set => SetAndRaise(MarginProperty, ref _margin, value);
    }

    #endregion

    #region Constructor

    /// <summary>
    ///     Instantiate the Icon Title control.
    /// </summary>
    public DualDeviceIconTitle()
    {
        Margin = new Thickness(10);
    }

    #endregion

    #region Property Definitions

    /// <summary>
    ///     Icon to display.
    /// </summary>
    public static readonly DirectProperty<DualDeviceIconTitle, OcctIconKind> IconKindProperty =
        AvaloniaProperty.RegisterDirect<DualDeviceIconTitle, OcctIconKind>(
            nameof(IconKind),
            o => o.IconKind,
            (o, v) => o.IconKind = v, OcctIconKind.Cpu);

    /// <summary>
    ///     Icon 2 to display.
    /// </summary>
    public static readonly DirectProperty<DualDeviceIconTitle, OcctIconKind> Icon2KindProperty =
        AvaloniaProperty.RegisterDirect<DualDeviceIconTitle, OcctIconKind>(
            nameof(Icon2Kind),
            o => o.Icon2Kind,
            (o, v) => o.Icon2Kind = v, OcctIconKind.Cpu);

    /// <summary>
    ///     Text to display.
    /// </summary>
    public static readonly DirectProperty<DualDeviceIconTitle, string> TitleProperty =
        AvaloniaProperty.RegisterDirect<DualDeviceIconTitle, string>(
            nameof(Title),
            o => o.Title,
            (o, v) => o.Title = v);

    /// <summary>
    ///     Default margin used for the control.
    /// </summary>
    public static readonly DirectProperty<DualDeviceIconTitle, Thickness> MarginProperty =
        AvaloniaProperty.RegisterDirect<DualDeviceIconTitle, Thickness>(
            nameof(Margin),
            o => o.Margin,
            (o, v) => o.Margin = v);

    #endregion
}
