using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Metadata;

namespace OcctCoreGui.TemplatedControls.Titles;

public class WarningMessage : TemplatedControl
{
    #region Properties

    /// <summary>
    ///     Content to display.
    /// </summary>
    [Content]
    public object? Content
    {
        get => GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    #endregion

    #region Constructor
    #endregion

    #region Property Definitions

    /// <summary>
    ///     Content to display.
    /// </summary>
    public static readonly StyledProperty<object?> ContentProperty =
        AvaloniaProperty.Register<WarningMessage, object?>(nameof(Content));

    #endregion
}
