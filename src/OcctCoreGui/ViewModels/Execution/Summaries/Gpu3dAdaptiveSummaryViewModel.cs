/*
 * Builds the summary panel for the adaptive GPU 3D test from a GpuUnrealTestResult. When the base
 * TestResult holds that type, it is copied into a typed property. Each setting line then gets its
 * own WhenAnyValue pipeline, which formats the matching result field and writes it on the main
 * thread. The intensity type decides which lines the shared _linesList shows, so the list is
 * rebuilt on every type change while the line objects themselves persist. Enum-driven text is
 * looked up through the translator and refreshed when the language changes.
 */
using System;
using System.Reactive.Linq;
using DynamicData.Binding;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Tests;
using OcctCore.Models.Tests.GpuUnreal;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using ReactiveUI;

namespace OcctCoreGui.ViewModels.Execution.Summaries;

public class Gpu3dAdaptiveSummaryViewModel : SummaryViewModelBase
{
    /// <summary>
    /// Typed copy of TestResult, null until a result of this type arrives; the nested WhenAnyValue
    /// chains below produce nothing while it is null.
    /// </summary>
    private GpuUnrealTestResult _gpuUnrealTestResult;
    public GpuUnrealTestResult GpuUnrealTestResult
    {
        get => _gpuUnrealTestResult;
        // Notifies only when a different instance is assigned, and that notification makes every
        // chain rooted at GpuUnrealTestResult re-read its field.
        set => this.RaiseAndSetIfChanged(ref _gpuUnrealTestResult, value);
    }

    public Gpu3dAdaptiveSummaryViewModel(ITranslator translator,
        Func<string, bool, ISummaryLineViewModel> summaryLineViewModelFactory) : base(translator,
        "TestNames|||3dAdaptive")
    {
        // Results of any other type are ignored and the last matching result stays in place. There
        // is no ObserveOn here, so the typed property is set on whichever thread changed
        // TestResult.
        this.WhenAnyValue(x => x.TestResult)
            .Subscribe(testResult =>
            {
                if (testResult is not GpuUnrealTestResult gpuUnrealTestResult)
                    return;
                GpuUnrealTestResult = gpuUnrealTestResult;
            });
        // Line showing the translated name of the intensity type; it always sits first in the list
        // built further down.
        var intensityTypeLine = summaryLineViewModelFactory("Summary|||Default", false);
        // Including LanguageName makes the text recompute on a language switch as well as on a
        // type change; the emitted language value is discarded and the translator's current
        // Language is read instead. GetIntensityTypeKey throws for any value outside the four
        // handled types.
        this.WhenAnyValue(x => x.GpuUnrealTestResult.IntensityType, x => x._translator.LanguageName,
                (intensityType, _) => _translator.Language.Translations[GetIntensityTypeKey(intensityType)].Value)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(intensityTypeKey => intensityTypeLine.Value = intensityTypeKey);
        // First of the three switch-mode lines; both switch intensities go through UsageFormatter.
        var switchFirstIntensityLine = summaryLineViewModelFactory("Summary|||Default", false);
        this.WhenAnyValue(x => x.GpuUnrealTestResult.SwitchFirstIntensity)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(firstIntensity => switchFirstIntensityLine.Value = Formatters.UsageFormatter(firstIntensity));
        var switchSecondIntensityLine = summaryLineViewModelFactory("Summary|||Default", false);
        this.WhenAnyValue(x => x.GpuUnrealTestResult.SwitchSecondIntensity)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(secondIntensity => switchSecondIntensityLine.Value = Formatters.UsageFormatter(secondIntensity));
        // The interval is shown raw with a ms suffix, so 500 becomes "500 ms", unlike the
        // variable-mode interval that goes through TimeFormatter.
        var switchIntervalLine = summaryLineViewModelFactory("Summary|||Default", false);
        this.WhenAnyValue(x => x.GpuUnrealTestResult.SwitchInterval)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(switchInterval => switchIntervalLine.Value = $"{switchInterval} ms");
        // Same translate-and-refresh pattern as the intensity type line, keyed by the steady
        // preset instead.
        var steadyIntensityTypeLine = summaryLineViewModelFactory("Summary|||Default", false);
        this.WhenAnyValue(x => x.GpuUnrealTestResult.SteadyIntensityType, x => x._translator.LanguageName,
                (steadyIntensityType, _) =>
                    _translator.Language.Translations[GetSteadyIntensityTypeKey(steadyIntensityType)].Value)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(steadyIntensityTypeKey => steadyIntensityTypeLine.Value = steadyIntensityTypeKey);
        // SteadyLoad is shown with plain ToString rather than UsageFormatter.
        var steadyIntensityLine = summaryLineViewModelFactory("Summary|||Default", false);
        this.WhenAnyValue(x => x.GpuUnrealTestResult.SteadyLoad)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(steadyIntensity => steadyIntensityLine.Value = steadyIntensity.ToString());
        // Variable-mode lines are created with their own summary keys instead of the default one
        // used by the steady and switch lines.
        var variableMinIntensityLine =
            summaryLineViewModelFactory("Summary|||3dAdaptive_FromIntensity", false);
        this.WhenAnyValue(x => x.GpuUnrealTestResult.VariableMinIntensity)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(variableMinIntensity =>
                variableMinIntensityLine.Value = Formatters.UsageFormatter(variableMinIntensity));
        var variableMaxIntensityLine =
            summaryLineViewModelFactory("Summary|||3dAdaptive_ToIntensity", false);
        this.WhenAnyValue(x => x.GpuUnrealTestResult.VariableMaxIntensity)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(variableMaxIntensity =>
                variableMaxIntensityLine.Value = Formatters.UsageFormatter(variableMaxIntensity));
        var variableIncreaseStepLine =
            summaryLineViewModelFactory("Summary|||3dAdaptive_IntensityIncrease", false);
        this.WhenAnyValue(x => x.GpuUnrealTestResult.VariableIntensityIncreaseStep)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(variableIncreaseStep =>
                variableIncreaseStepLine.Value = Formatters.UsageFormatter(variableIncreaseStep));
        var variableIncreaseIntervalLine = summaryLineViewModelFactory(
            "Summary|||3dAdaptive_IntensityIncreaseInterval", false);
        // Formatted with TimeFormatter, not with the ms suffix used for the switch interval.
        this.WhenAnyValue(x => x.GpuUnrealTestResult.VariableIntensityIncreaseInterval)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(variableIncreaseInterval =>
                variableIncreaseIntervalLine.Value = Formatters.TimeFormatter(variableIncreaseInterval));
        // Last of the variable-mode lines, appended after the range, step and interval settings.
        var intensityLine = summaryLineViewModelFactory("Summary|||3dAdaptive_Intensity",
            false);
        this.WhenAnyValue(x => x.GpuUnrealTestResult.Intensity)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(intensity => intensityLine.Value = Formatters.UsageFormatter(intensity));
        // Watches the same IntensityType as the first line, but only to choose which lines are
        // visible; every line object it adds must already exist, which is why this subscription
        // comes after all of them.
        this.WhenAnyValue(x => x.GpuUnrealTestResult.IntensityType)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(intensityType =>
            {
                // Clearing and refilling inside one Edit hands subscribers of _linesList a single
                // batch of changes instead of an empty list followed by a filled one.
                this._linesList.Edit(lines =>
                {
                    lines.Clear();
                    // The type line always leads. Switch gives four lines (type, first, second,
                    // interval), Variable gives six and Steady gives three.
                    lines.Add(intensityTypeLine);
                    switch (intensityType)
                    {
                        case GpuUnrealIntensityType.Steady:
                            lines.Add(steadyIntensityTypeLine);
                            lines.Add(steadyIntensityLine);
                            break;
                        case GpuUnrealIntensityType.Variable:
                            lines.Add(variableMinIntensityLine);
                            lines.Add(variableMaxIntensityLine);
                            lines.Add(variableIncreaseStepLine);
                            lines.Add(variableIncreaseIntervalLine);
                            lines.Add(intensityLine);
                            break;
                        case GpuUnrealIntensityType.Switch:
                            lines.Add(switchFirstIntensityLine);
                            lines.Add(switchSecondIntensityLine);
                            lines.Add(switchIntervalLine);
                            break;
                        // Coil whine has no further settings, so only the type line remains.
                        case GpuUnrealIntensityType.CoilWhine:
                            break;
                        default:
                            // Any other enum value throws from inside the list edit.
                            throw new ArgumentOutOfRangeException(nameof(intensityType), intensityType, null);
                    }
                });
            });
    }

    /// <summary>
    /// Maps each of the four intensity types to its translation key, matching the cases of the list
    /// switch; anything else throws.
    /// </summary>
    private string GetIntensityTypeKey(GpuUnrealIntensityType intensityType)
    {
        return intensityType switch
        {
            GpuUnrealIntensityType.Steady => "3dAdaptive|||Steady",
            GpuUnrealIntensityType.Variable => "3dAdaptive|||Variable",
            GpuUnrealIntensityType.Switch => "3dAdaptive|||Switch",
            GpuUnrealIntensityType.CoilWhine => "3dAdaptive|||CoilWhine",
            _ => throw new ArgumentOutOfRangeException(nameof(intensityType), intensityType, null)
        };
    }

    /// <summary>
    /// Maps each steady preset to its translation key; an unlisted value throws.
    /// </summary>
    private string GetSteadyIntensityTypeKey(GpuUnrealSteadyIntensityType steadyIntensityType)
    {
        return steadyIntensityType switch
        {
            GpuUnrealSteadyIntensityType.SteadyLightIntensity => "3dAdaptive|||SteadyLightIntensity",
            GpuUnrealSteadyIntensityType.SteadyHeavyIntensity => "3dAdaptive|||SteadyHeavyIntensity",
            GpuUnrealSteadyIntensityType.SteadyExtremeIntensity => "3dAdaptive|||SteadyExtremeIntensity",
            GpuUnrealSteadyIntensityType.SteadyCustomIntensity => "3dAdaptive|||SteadyCustomIntensity",
            _ => throw new ArgumentOutOfRangeException(nameof(steadyIntensityType), steadyIntensityType, null)
        };
    }

    private void PopulateList(GpuUnrealIntensityType intensityType)
    {
    }
}
