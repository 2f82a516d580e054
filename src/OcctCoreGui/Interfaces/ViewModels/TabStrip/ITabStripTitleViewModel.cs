/*
 * Declares a tab title view-model with a title string and an IsTitle flag; the explicit public
 * modifiers change nothing in an interface.
 */
namespace OcctCoreGui.Interfaces.ViewModels.TabStrip;

public interface ITabStripTitleViewModel : IViewModelBase
{
    public string Title { get; }
    public bool IsTitle { get; }
}
