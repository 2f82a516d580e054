/*
 * Declares a templated control that carries only a Title string, a direct property whose setter
 * raises a change only when the text differs.
 */
using Avalonia;
using Avalonia.Controls.Primitives;

namespace OcctCoreGui.TemplatedControls.Options;

public class OcctTitle : TemplatedControl
{
    public static readonly DirectProperty<OcctTitle, string?> TitleProperty = AvaloniaProperty.RegisterDirect<OcctTitle, string?>(
        nameof(Title),
        o => o.Title,
        (o, v) => o.Title = v);

    private string? _title;

    public string? Title
    {
        get => _title;
        set => SetAndRaise(TitleProperty, ref _title, value);
    }
}
