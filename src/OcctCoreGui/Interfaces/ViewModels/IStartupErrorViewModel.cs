namespace OcctCoreGui.Interfaces.ViewModels;

public interface IStartupErrorViewModel {
    string ErrorTitle { get; }
    string ErrorDesc { get; }
    Avalonia.Media.Imaging.Bitmap OcctLogo { get; }
}
