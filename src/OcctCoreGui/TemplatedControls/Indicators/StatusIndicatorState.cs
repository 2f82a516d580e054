/*
 * Lists three status indicator states; Ok is value 0 and so the default.
 */
namespace OcctCoreGui.TemplatedControls.Indicators;

public enum StatusIndicatorState
{
    Ok,
    Error,
    Warning,
}
