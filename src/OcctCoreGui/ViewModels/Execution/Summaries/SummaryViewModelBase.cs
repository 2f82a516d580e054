/*
 * Base for test summary view models. Subclasses push line view models into a protected source
 * list, which is mirrored into a read-only collection for binding. The title follows the
 * translation of a fixed key in the current language, and TestResult is a plain notifying
 * property.
 */
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using DynamicData;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Tests;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution.Summaries;

/// <summary>
///     The summary of a test: a title and the lines that describe its result.
/// </summary>
public abstract class SummaryViewModelBase : ViewModelBase, ISummaryViewModel
{
    /// <summary>
    /// Subclasses add and remove lines here; Lines only receives them through the binding made in
    /// the constructor.
    /// </summary>
    protected readonly SourceList<ISummaryLineViewModel> _linesList = new();
    private readonly ReadOnlyObservableCollection<ISummaryLineViewModel> _lines;
    private readonly ObservableAsPropertyHelper<string> _title;
    private TestResult _testResult;

    public ReadOnlyObservableCollection<ISummaryLineViewModel> Lines => _lines;

    public TestResult TestResult
    {
        get => _testResult;
        set => this.RaiseAndSetIfChanged(ref _testResult, value);
    }

    public string Title => _title.Value;

    protected SummaryViewModelBase(ITranslator translator, string titleKey) : base(translator)
    {
        // Bind only pushes changes while the pipeline is subscribed, so without Subscribe later
        // changes to the source list would never reach Lines.
        _linesList.Connect().Bind(out _lines).Subscribe();
        // Switch keeps only the current language's translation stream, so a language change
        // retitles the summary.
        _title = this.WhenAnyValue(x => x.Language)
            .Select(language => language[titleKey].WhenAnyValue(x => x.Value))
            .Switch()
            .ToProperty(this, x => x.Title);
    }
}
