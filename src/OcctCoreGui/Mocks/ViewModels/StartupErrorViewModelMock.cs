/*
 * Supplies a startup error view model with a fixed title and description. OcctLogo is never
 * assigned, so it stays null.
 */
using Avalonia.Media.Imaging;
using OcctCoreGui.Interfaces.ViewModels;

namespace OcctCoreGui.Mocks.ViewModels
{
    public class StartupErrorViewModelMock : ViewModelBaseMock, IStartupErrorViewModel
    {
         public string ErrorTitle => "This is an error !";

        public string ErrorDesc => "This is an error description, which is supposed to be much longer !";

        public Bitmap OcctLogo { get; }

    }
}
