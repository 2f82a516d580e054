/*
 * Builds one display line of a summary by formatting a translated format string with a settable
 * value. The line is recomputed whenever the language, that translation's text or the value
 * changes.
 */
using System.Reactive.Linq;
using OcctCore.Interfaces.Models.Localization;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution.Summaries;

/// <summary>
///     A line of a summary: the translation of its key, formatted with its value.
/// </summary>
public class SummaryLineViewModel : ViewModelBase, ISummaryLineViewModel
{
    private readonly ObservableAsPropertyHelper<string> _line;
    private string _value;

    public string Line => _line.Value;

    public string Value
    {
        get => _value;
        set => this.RaiseAndSetIfChanged(ref _value, value);
    }

    public bool IsHighlighted { get; }

    public SummaryLineViewModel(ITranslator translator, string key, bool isHighlighted) : base(translator)
    {
        IsHighlighted = isHighlighted;
        // Switch drops the previous language's translation stream when Language changes, so only
        // the current text is used. CombineLatest then pairs it with Value; for example, format
        // "{0} errors" with Value "3" gives "3 errors".
        _line = this.WhenAnyValue(x => x.Language)
            .Select(language => language[key].WhenAnyValue(x => x.Value))
            .Switch()
            .CombineLatest(this.WhenAnyValue(x => x.Value), (format, value) => string.Format(format, value))
            .ToProperty(this, x => x.Line);
    }
}
