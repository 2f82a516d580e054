/*
 * View-model contract for one displayed log line: the source ILogLine with an icon and brush,
 * formatted line and time text, raw time and test name.
 */
using System;
using Avalonia.Media;
using Material.Icons;
using OcctCore.Interfaces.Models.Logging;

namespace OcctCoreGui.Interfaces.ViewModels.Execution;

public interface ILogLineViewModel : IViewModelBase
{
    MaterialIconKind IconKind { get; }
    Brush IconBrush { get; }
    string LineStr { get; }
    string TimeStr { get; }
    TimeSpan Time { get; }
    ILogLine LogLine { get; }
    string TestName { get; }
    string LogLineCondensed { get; }
}
