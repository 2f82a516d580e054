/*
 * Supplies a tab strip title that always reads "TITLE" and always reports itself as a title.
 */
using OcctCoreGui.Interfaces.ViewModels.TabStrip;

namespace OcctCoreGui.Mocks.ViewModels.TabStrip
{
    public class TabStripTitleViewModelMock : ViewModelBaseMock, ITabStripTitleViewModel
    {
        public string Title => "TITLE";
        public bool IsTitle => true;
    }
}
