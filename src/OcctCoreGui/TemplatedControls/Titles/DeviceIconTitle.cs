using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.TemplatedControls.Titles;

/// <summary>
///     Display a text and an icon.
/// </summary>
public class DeviceIconTitle : TemplatedControl
{
    #region Fields

    private OcctIconKind _iconKind;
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
    public DeviceIconTitle()
    {
        Margin = new Thickness(10);
    }

    #endregion

    #region Property Definitions

    /// <summary>
    ///     Icon to display.
    /// </summary>
    public static readonly DirectProperty<DeviceIconTitle, OcctIconKind> IconKindProperty =
        AvaloniaProperty.RegisterDirect<DeviceIconTitle, OcctIconKind>(
            nameof(IconKind),
            o => o.IconKind,
            (o, v) => o.IconKind = v, OcctIconKind.Cpu);

    /// <summary>
    ///     Text to display.
    /// </summary>
    public static readonly DirectProperty<DeviceIconTitle, string> TitleProperty =
        AvaloniaProperty.RegisterDirect<DeviceIconTitle, string>(
            nameof(Title),
            o => o.Title,
            (o, v) => o.Title = v);

    /// <summary>
    ///     Default margin used for the control.
    /// </summary>
    public static readonly DirectProperty<DeviceIconTitle, Thickness> MarginProperty =
        AvaloniaProperty.RegisterDirect<DeviceIconTitle, Thickness>(
            nameof(Margin),
            o => o.Margin,
            (o, v) => o.Margin = v);

    #endregion
}
