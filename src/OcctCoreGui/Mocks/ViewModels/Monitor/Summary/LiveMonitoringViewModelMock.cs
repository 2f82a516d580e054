using System.Collections.Generic;
using OcctCoreGui.Interfaces.ViewModels.Monitor.Live;

namespace OcctCoreGui.Mocks.ViewModels.Monitor.Summary
{
	/// <summary>
	/// Design-time mock for the live monitoring view model.
	/// </summary>
	public class LiveMonitoringViewModelMock : ViewModelBaseMock,
		ILiveMonitoringViewModel
	{
		/// <summary>
		/// Construction.
		/// </summary>
        public LiveMonitoringViewModelMock()
		{
			// There are three section mocks, each with its own default contents. List<T> raises no
			// change notifications, so later additions do not reach a bound view.
			Sections = [];
			Sections.Add(new LiveMonitoringSectionViewModelMock());
			Sections.Add(new LiveMonitoringSectionViewModelMock());
			Sections.Add(new LiveMonitoringSectionViewModelMock());
		}

		/// <inheritdoc />
		public List<ILiveMonitoringSectionViewModel> Sections { get; set; }
	}
}
