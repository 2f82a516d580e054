/*
 * Gives the collapsible schedule execution area a nested mock execution view model, a fixed
 * chevron icon and a command that flips the condensed flag, so the area can be previewed at design
 * time.
 */
using System.Reactive;
using Material.Icons;
using OcctCoreGui.Interfaces.ViewModels.Execution;
using OcctCoreGui.Mocks.ViewModels.Monitor.Summary;
using ReactiveUI;

namespace OcctCoreGui.Mocks.ViewModels.Execution
{
	/// <summary>
	/// Mock version of <see cref="IScheduleExecutionAreaViewModel"/>
	/// </summary>
    public class ScheduleExecutionAreaViewModelMock : ViewModelBaseMock, IScheduleExecutionAreaViewModel
    {
		/// <summary>
		/// Default Construction
		/// </summary>
        public ScheduleExecutionAreaViewModelMock()
        {
	        // Supplies the inner content shown inside the area.
	        ScheduleExecutionViewModel = new ScheduleExecutionViewModelMock();
	        // The icon is set once and is not changed when the command runs.
	        IconKind = MaterialIconKind.ChevronDown;
	        // ReactiveCommand.Create wraps a synchronous action that takes no input and returns
	        // Unit.
	        ExpandCollapseCommand = ReactiveCommand.Create(() =>
	        {
		        // Each run flips the flag, so two runs restore the original state.
		        IsCondensed = !IsCondensed;
	        });
        }

	    #region Properties

	    /// <inheritdoc />
	    public bool IsCondensed { get; set; }
	    
	    /// <inheritdoc />
	    public IScheduleExecutionViewModel ScheduleExecutionViewModel { get; }
	    
	    /// <inheritdoc />
	    public MaterialIconKind IconKind { get; }

	    #endregion

	    #region Commands

		/// <inheritdoc />
        public ReactiveCommand<Unit, Unit> ExpandCollapseCommand { get; }
		
		#endregion
    }
}
