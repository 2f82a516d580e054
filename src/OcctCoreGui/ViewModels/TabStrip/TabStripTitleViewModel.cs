/*
 * Holds a title string for a tab strip entry. The title is set once and never translated, and
 * IsTitle is always true.
 */
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Localization;
using OcctCoreGui.Interfaces.ViewModels.TabStrip;

namespace OcctCoreGui.ViewModels.TabStrip
{
    public class TabStripTitleViewModel : ViewModelBase, ITabStripTitleViewModel
    {
        public bool IsTitle { get => true; }
        public string Title { get; }

        public TabStripTitleViewModel(ITranslator translator, string title)
            : base(translator)
        {
            Title = title;
        }
    }
}
