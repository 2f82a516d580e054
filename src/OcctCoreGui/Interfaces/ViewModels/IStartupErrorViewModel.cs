/*
 * Supplies the title, description and logo for a startup error screen.
 */
using Avalonia.Media.Imaging;

namespace OcctCoreGui.Interfaces.ViewModels;

public interface IStartupErrorViewModel
{
    string ErrorTitle { get; }
    string ErrorDesc { get; }
    Bitmap OcctLogo { get; }
}
