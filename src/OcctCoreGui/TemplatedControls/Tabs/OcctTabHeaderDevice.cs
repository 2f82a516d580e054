using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.TemplatedControls.Tabs;

/// <summary>
///     Custom control for TabItem headers composed of an icon and title.
/// </summary>
public class OcctTabHeaderDevice : TemplatedControl
{
    #region Fields

    private string _title;
    private OcctIconKind _iconKind;

    #endregion

    #region Properties

    /// <summary>
    ///     Tab header title.
    /// </summary>
    public string Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }

    /// <summary>
    ///     Icon to use for the TabItem header.
    /// </summary>
    public OcctIconKind IconKind
    {
        get => _iconKind;
        set => SetAndRaise(IconKindProperty, ref _iconKind, value);
    }

    #endregion

    #region Constructor
    #endregion

    #region Property Definitions

    /// <summary>
    ///     Tab header title.
    /// </summary>
    public static readonly DirectProperty<OcctTabHeaderDevice, string> TitleProperty =
        AvaloniaProperty.RegisterDirect<OcctTabHeaderDevice, string>(
            nameof(Title),
            o => o.Title,
            (o, v) => o.Title = v);

    /// <summary>
    ///     Icon to use for the TabItem header.
    /// </summary>
    public static readonly DirectProperty<OcctTabHeaderDevice, OcctIconKind> IconKindProperty =
        AvaloniaProperty.RegisterDirect<OcctTabHeaderDevice, OcctIconKind>(
            nameof(IconKind),
            o => o.IconKind,
            (o, v) => o.IconKind = v, OcctIconKind.Cpu);

    #endregion
}
