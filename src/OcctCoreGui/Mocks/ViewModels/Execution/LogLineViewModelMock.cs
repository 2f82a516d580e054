/*
 * Supplies one fixed log line with icon, colour, text, test name and elapsed time so the log line
 * view can be previewed without a running test.
 */
using System;
using Avalonia.Media;
using Material.Icons;
using OcctCore.Helpers;
using OcctCore.Interfaces.Models.Logging;
using OcctCoreGui.Interfaces.ViewModels.Execution;

namespace OcctCoreGui.Mocks.ViewModels.Execution
{
	/// <summary>
	/// Mock version of <see cref="ILogLineViewModel"/>
	/// </summary>
    public class LogLineViewModelMock : ViewModelBaseMock, 
	    ILogLineViewModel
    {
		/// <summary>
		/// Construction
		/// </summary>
        public LogLineViewModelMock()
        {
	        // A pure green brush for the icon.
	        IconBrush = SolidColorBrush.Parse("#00FF00");
	        IconKind = MaterialIconKind.Verified;
	        // A long line that checks how the view wraps or trims text.
	        LineStr = "this is a test line ! this is a test line ! this is a test line ! this is a test line !this is a test line !";
	        TestName = "CPU + RAM";
	        LogLineCondensed = "Started Started Started Started";
	        // 25412 seconds is 7 hours, 3 minutes and 32 seconds.
	        Time = TimeSpan.FromSeconds(25412);
	        // Must follow the Time assignment because it formats that value; placed earlier it
	        // would format a zero TimeSpan.
	        TimeStr = Formatters.TimeFormatter(Time);
        }

	    #region Properties

	    /// <inheritdoc />
	    public MaterialIconKind IconKind { get; }
	    
	    /// <inheritdoc />
	    public Brush? IconBrush { get; }
	    
	    /// <inheritdoc />
	    public string LineStr { get; }
	    
	    /// <inheritdoc />
	    public string TimeStr { get; }
	    
	    /// <inheritdoc />
	    public TimeSpan Time { get; }

	    /// <inheritdoc />
	    public ILogLine LogLine { get; }
	    
	    /// <inheritdoc />
	    public string TestName { get; }
	    
	    /// <inheritdoc />
	    public string LogLineCondensed { get; }

		#endregion
    }
}
