/*
 * Wraps one log line for display, turning its type into an icon and a theme brush, and its text
 * into strings that follow the current language. Each display value is a reactive property built
 * in the constructor. The icon brush is rebuilt when the theme skin or the line type changes. The
 * three text values are rebuilt when the translator's language name changes. All of them are
 * delivered on the main-thread scheduler. Only the time string is computed once and never
 * refreshed.
 */
using System.Reactive.Linq;
using Avalonia.Media;
using ReactiveUI;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Logging;
using OcctCoreGui.Interfaces.Services.Theme;
using OcctCore.Models.Tests;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using System;
using Material.Icons;

namespace OcctCoreGui.ViewModels.Execution
{
    public class LogLineViewModel : ViewModelBase, ILogLineViewModel
    {
        /// <summary>
        /// Serves both as a change trigger, through its Skin, and as the source of the brushes
        /// looked up by resource key.
        /// </summary>
        private readonly IThemeService _themeService;
        private readonly ObservableAsPropertyHelper<Brush> _iconBrush;
        public Brush IconBrush => _iconBrush.Value;
        private readonly ObservableAsPropertyHelper<MaterialIconKind> _iconKind;
        public MaterialIconKind IconKind => _iconKind.Value;
        private readonly ObservableAsPropertyHelper<string> _lineStr;
        public string LineStr => _lineStr.Value;

        public ILogLine LogLine { get; }
        public TimeSpan Time => LogLine.Time;
        public string TimeStr { get; }
        
        private ObservableAsPropertyHelper<string>? _testName;
        public string? TestName => _testName!.Value;
        
        private ObservableAsPropertyHelper<string>? _logLineCondensed;
        public string? LogLineCondensed => _logLineCondensed!.Value;
        
        public LogLineViewModel(
            ILogLine logLine,
            IThemeService themeService,
            ITranslator translator
            ) : base(translator)
        {
            LogLine = logLine;
            _themeService = themeService;

            // The skin value is ignored by the selector and only triggers a refresh, so a theme
            // change resolves the same key again against the new theme.
            _iconBrush = this.WhenAnyValue(
                    x => x._themeService.Skin,
                    x => x.LogLine.Type,
                    (skin, lineType) => GetIconBrush(lineType))
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .ToProperty(this, x => x.IconBrush);
            
            _iconKind = this.WhenAnyValue(x => x.LogLine.Type)
                .Select(testLogLineType => GetIconKind(testLogLineType))
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .ToProperty(this, x => x.IconKind);
            
            // The language name itself is unused; each language change only reads LogLine.LineStr
            // again and raises LineStr.
            _lineStr =  this.WhenAnyValue(x => x._translator.LanguageName)
                .Select(languageName => LogLine.LineStr)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .ToProperty(this, x => x.LineStr);
             
            _testName =  this.WhenAnyValue(x => x._translator.LanguageName)
                .Select(languageName =>
                {
                    // A null or empty test name means the line is not tied to a test, so the
                    // translated "Schedule" label is shown instead.
                    if (string.IsNullOrEmpty(LogLine.TestNameStr))
                        return _translator.Language["TestNames|||Schedule"].Value;
                    else
                        return LogLine.TestNameStr;
                } )
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .ToProperty(this, x => x.TestName);

            _logLineCondensed = this.WhenAnyValue(x => x._translator.LanguageName)
                .Select(languageName =>
                {
                    // Same fallback as TestName, repeated here because each property has its own
                    // pipeline; e.g. an empty TestNameStr and a CondensedLineStr of "Done" give
                    // the translated schedule label followed by " - Done".
                    var testName = LogLine.TestNameStr;
                    if (string.IsNullOrEmpty(testName ))
                        testName = _translator.Language["TestNames|||Schedule"].Value;
                    
                    return testName + " - " + LogLine.CondensedLineStr;
                } )
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .ToProperty(this, x => x.LogLineCondensed);
            
            // Formatted once from the constructor argument, so unlike the other text values it
            // does not follow language changes.
            TimeStr = Formatters.TimeFormatter(logLine.Time);
        }
        
        /// <summary>
        /// Picks a theme brush by resource key for the three known line types; any other value
        /// throws ArgumentOutOfRangeException inside the reactive pipeline.
        /// </summary>
        private Brush GetIconBrush(TestLogLineType testLogLineType)
        {
            return testLogLineType switch
            {
                TestLogLineType.Info => _themeService.GetSolidColorBrush("OkColorBrush"),
                TestLogLineType.Warning => _themeService.GetSolidColorBrush("WarningColorBrush"),
                TestLogLineType.Error =>  _themeService.GetSolidColorBrush("ErrorColorBrush"),
                _ => throw new ArgumentOutOfRangeException(nameof(testLogLineType), testLogLineType, null)
            };
        }
        
        /// <summary>
        /// Icon counterpart of GetIconBrush with the same three cases, and it throws the same way
        /// on any other type.
        /// </summary>
        private MaterialIconKind GetIconKind(TestLogLineType testLogLineType)
        {
            return testLogLineType switch
            {
                TestLogLineType.Info => MaterialIconKind.Information,
                TestLogLineType.Warning => MaterialIconKind.Warning,
                TestLogLineType.Error =>  MaterialIconKind.AlertOctagon,
                _ => throw new ArgumentOutOfRangeException(nameof(testLogLineType), testLogLineType, null)
                
            };
        }
    }
}
