/*
 * Renders a schedule execution as a PNG report. Save first builds a list of coloured text lines: a
 * summary, one line per test period and one per log entry. It then sizes a white canvas from the
 * line count, draws a title and the lines in order, and encodes the image into the file.
 */
using System.IO;
using OcctCore.Helpers;
using OcctCore.Helpers.Extensions;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Interfaces.Models.Schedule;
using OcctCore.Interfaces.Services.Report;
using OcctCore.Models.Tests;
using SkiaSharp;

namespace OcctCore.Services.Report;

/// <summary>
///     Writes a schedule execution's report as a PNG image: its tests, state, duration, errors and log.
/// </summary>
public class ReportService : IReportService
{
    private const int Width = 1000;
    private const int LineHeight = 22;
    private const int Margin = 20;

    private readonly ITranslator _translator;

    public ReportService(ITranslator translator)
    {
        _translator = translator;
    }

    public void Save(IScheduleExecution execution, string file, bool overwrite)
    {
        var language = _translator.Language;
        // The summary lines come first; the errors line turns red when any error was counted,
        // while WHEA errors alone leave it black.
        var lines = new List<(string Text, SKColor Color)>
        {
            ($"Schedule: {execution.Schedule.ScheduleType}", SKColors.Black),
            ($"State: {execution.State}", SKColors.Black),
            ($"Duration: {Formatters.TimeFormatter(execution.Elapsed)} of {Formatters.TimeFormatter(execution.TotalDuration)}", SKColors.Black),
            ($"Errors: {execution.Errors}, WHEA errors: {execution.WheaErrors}", execution.Errors > 0 ? SKColors.Red : SKColors.Black),
            (string.Empty, SKColors.Black),
            ("Tests:", SKColors.Black)
        };
        foreach (var period in execution.Schedule.Periods)
            lines.Add(($"    {language[period.TestType.GetTranslatorKey()].Value}: " +
                       (period.IsInfinite ? "until stopped" : Formatters.TimeFormatter(period.Duration)), SKColors.Black));
        lines.Add((string.Empty, SKColors.Black));
        lines.Add(("Log:", SKColors.Black));
        foreach (var line in execution.Log)
        {
            // A log line with no test name is credited to the schedule itself, under the
            // translated schedule label.
            var testName = string.IsNullOrEmpty(line.TestNameStr) ? language["TestNames|||Schedule"].Value : line.TestNameStr;
            var color = line.Type switch
            {
                TestLogLineType.Error => SKColors.Red,
                TestLogLineType.Warning => SKColors.DarkOrange,
                _ => SKColors.Black
            };
            lines.Add(($"    {Formatters.TimeFormatter(line.Time)}  {testName} - {line.LineStr}", color));
        }

        // The height covers both margins plus one slot per text line and two more for the title,
        // so 10 lines give 40 + 22 * 12 = 304 pixels.
        using var surface = SKSurface.Create(new SKImageInfo(Width, Margin * 2 + LineHeight * (lines.Count + 2)));
        var canvas = surface.Canvas;
        canvas.Clear(SKColors.White);
        using var paint = new SKPaint { IsAntialias = true, Typeface = SKTypeface.Default, TextSize = 28, Color = SKColors.Black };
        canvas.DrawText("OCCT Report", Margin, Margin + 28, paint);
        paint.TextSize = 15;
        // The body starts three line heights down, below the 28-point title drawn at Margin + 28,
        // and each following line moves down one LineHeight.
        var y = Margin + LineHeight * 3;
        foreach (var (text, color) in lines)
        {
            paint.Color = color;
            canvas.DrawText(text, Margin, y, paint);
            y += LineHeight;
        }

        using var image = surface.Snapshot();
        using var data = image.Encode(SKEncodedImageFormat.Png, 100);
        // CreateNew throws when the file already exists and overwrite is false; Create replaces it
        // otherwise.
        using var stream = new FileStream(file, overwrite ? FileMode.Create : FileMode.CreateNew);
        data.SaveTo(stream);
    }
}
