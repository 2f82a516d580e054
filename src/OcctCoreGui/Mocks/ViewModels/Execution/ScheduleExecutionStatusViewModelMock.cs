/*
 * Fills every property of the schedule execution status panel with fixed sample values at
 * construction, including ring colours, an icon, elapsed and total times, a status label and
 * indicator state, so the panel can be previewed without a real schedule running.
 */
using Avalonia.Media;
using Material.Icons;
using OcctCore.Interfaces.Models.Schedule;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using OcctCoreGui.Models.Icons;
using OcctCoreGui.TemplatedControls.Indicators;
using ReactiveUI;

namespace OcctCoreGui.Mocks.ViewModels.Execution
{
	/// <summary>
	/// Mock version of <see cref="IScheduleExecutionStatusViewModel"/>
	/// </summary>
	public class ScheduleExecutionStatusViewModelMock : ViewModelBaseMock, IScheduleExecutionStatusViewModel
    {
		/// <summary>
		/// Construction
		/// </summary>
		public ScheduleExecutionStatusViewModelMock()
		{
			// Green outer ring at full opacity.
			OuterRingBrush = new SolidColorBrush(Colors.Green, 1);
			// Lighter green inner ring, also at full opacity.
			InnerRingBrush = new SolidColorBrush(Colors.LightGreen, 1);
			IconKind = MaterialIconKind.Verified;
			// Shown as not running, which gives a static preview.
			IsScheduleExecuting = false;
			// Not infinite, so a finite total duration is shown next to the elapsed time.
			IsInfinite = false;
			// Times are ready-made strings, so no formatting code runs; for example 12:23:34
			// elapsed against 25:56:57 in total.
			Elapsed = "12:23:34";
			TotalDuration = "25:56:57";
			StatusLabel = "356 errors";
			// The Ok state with animation turned off gives a still indicator in the preview.
			IndicatorState = StatusIndicatorState.Ok;
			IsIndicatorAnimated = false;
		}

		#region Properties

		/// <inheritdoc />
		public IScheduleExecution? ScheduleExecution { get; }
		
		/// <inheritdoc />
		public Brush? InnerRingBrush { get; }
		
		/// <inheritdoc />
		public bool IsInfinite { get; }
		
		/// <inheritdoc />
		public bool IsScheduleExecuting { get; }
		
		/// <inheritdoc />
		public Brush? OuterRingBrush { get; }
		
		/// <inheritdoc />
		public string Elapsed { get; }
		
		/// <inheritdoc />
		public MaterialIconKind IconKind { get; }
		
		/// <inheritdoc />
		public string TotalDuration { get; }
		
		/// <inheritdoc />
		public string StatusLabel { get; }

		#endregion
		
		/// <inheritdoc />
		public OcctIconKind TestIconKind => OcctIconKind.Cpu;

		/// <inheritdoc />
		public string TestTitle => "Cpu";
		
		/// <inheritdoc />
		public StatusIndicatorState IndicatorState { get; }

		/// <inheritdoc />
		public bool IsIndicatorAnimated { get; }
    }
}
