/*
 * Declares a tab-strip item view-model whose only member is a read-only title string.
 */
namespace OcctCoreGui.Interfaces.ViewModels.TabStrip;

public interface ITabStripItemViewModel : IViewModelBase
{
    string TabStripTitle { get; }
}
