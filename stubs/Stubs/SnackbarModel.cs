// Stand-in for Material.Avalonia's (Material.Styles) SnackbarModel: the content shown in a SnackbarHost
// and how long it stays there.
namespace Material.Styles.Models;

public class SnackbarModel
{
    public SnackbarModel(object content, TimeSpan duration)
    {
        Content = content;
        Duration = duration;
    }

    public object Content { get; }

    public TimeSpan Duration { get; }
}
